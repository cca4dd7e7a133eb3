/*
 * A named group of view-model objects, taken from the constructor arguments in the order given.
 */
using System.Collections.Generic;

namespace Zenledex.Core.GUI.WpfControl
{
    public class ViewModelGroup
    {
        public string Name { get; set; }
        public List<object> ViewModels { get; set; } = new List<object>();
        public ViewModelGroup(string name, params object[] models)
        {
            this.Name = name;

            foreach (object group in models)
            {
                this.ViewModels.Add(group);
            }
        }
    }
}
