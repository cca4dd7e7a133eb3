/*
 * Pairs a settings sub-menu's SubMenuName with the ISubMenuViewModel shown for it. Both are set at
 * construction but remain writable.
 */
using DStVAssistant.Settings.Resources;

namespace DStVAssistant.Settings.ViewModels
{
    public class SubMenuListItem
    {
        public SubMenuName MenuName
        {
            get;
            set;
        }

        public ISubMenuViewModel MenuViewModel
        {
            get;
            set;
        }

        public SubMenuListItem(SubMenuName name, ISubMenuViewModel model)
        {
            MenuName = name;
            MenuViewModel = model;
        }
    }
}
