/*
 * Builds the assembly-only command group for the add-in: four icon strips are loaded from the data
 * folder by file-name prefix. Commands, spacers and two flyouts are then added under fixed ids.
 * Every command except the database browser, settings and beam sync entries is wired to
 * "EnableInAssembly". The beam sync command is added only when beam parsing is enabled.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.Sw;
using System.Collections.Generic;

namespace Zenledex.AluFrame
{
	internal static class AluToolbar
	{
		/// <summary>
		/// Ids 1 to 15 are command ids and 16 and 17 are flyout ids, so each entry has its own id
		/// inside command group 4107.
		/// </summary>
		private const int CommandGroupId		= 4107;
		private const int ShowBeamPmpId			= 1;
		private const int SyncBeamArchiveId		= 2;
		private const int UpdateAssemblyId		= 3;
		private const int ShowStdConnCreatePmpId= 4;
		private const int ShowStdConnInsertPmpId= 5;
		private const int ShowFootCreatePmpId	= 6;
		private const int ShowFootInsertPmpId	= 7;
		private const int ShowDeleteConnPmpId	= 8;
		private const int ShowCutBeamsPmpId		= 9;
		private const int SyncConnectionsId		= 10;
		private const int ExportBomPmpId		= 11;
		private const int ShowSettingsWindowId	= 12;
		private const int ShowDbBrowserId		= 13;
		private const int ShowFaceCutPmpId		= 14;
		private const int ShowMetadataPmpId		= 15;
		private const int ToolFlyoutId			= 16;
		private const int BomFlyoutId			= 17;

		/// <summary>
		/// Each prefix is joined with ".png" and selects a separate set of icon files in the data
		/// folder.
		/// </summary>
		private const string IconListFileBaseName	= "iconlist_";
		private const string MainIconFileBaseName	= "mainicon_";
		private const string ToolIconFileBaseName	= "icn_tools_";
		private const string BomIconFileBaseName	= "icon_BOM_";
		private const string IconFileExtension		= ".png";
				
		/// <summary>
		/// dataFolder must contain the icon files for all four prefixes. enableBeamParsing only
		/// decides whether the beam sync command is appended at the end.
		/// </summary>
		internal static Toolbar1 Create(bool enableBeamParsing, string dataFolder)
		{
			var iconList		= new IconList(dataFolder, IconListFileBaseName, IconFileExtension);
			var mainIconList	= new IconList(dataFolder, MainIconFileBaseName, IconFileExtension);
			var toolIconList	= new IconList(dataFolder, ToolIconFileBaseName, IconFileExtension);
			var bomIconList		= new IconList(dataFolder, BomIconFileBaseName, IconFileExtension);
			// The main icon list and the item icon list are passed separately. The model-type list
			// restricts the group to assemblies.
			var toolbar1		= new Toolbar1(CommandGroupId, Strings.AluFrameAssistant, Strings.AluFrameAssistantDescription, mainIconList, iconList, new List<ModelType>() { ModelType.Assembly });

			// The number after the hint is the item's icon index; Profiles uses 0, and Cut
			// Profiles on the next line uses 11.
			toolbar1.AddDefaultItem(ShowBeamPmpId			, Strings.Profiles						, Strings.ProfilesPmpHint								, 0	, "ShowBeamPmp"			, "EnableInAssembly"	, ToolbarTextPosition.BelowIcon		);
			toolbar1.AddDefaultItem(ShowCutBeamsPmpId		, Strings.CutProfiles					, Strings.CutProfilesPmpHint							, 11, "ShowCutBeamsPmp"		, "EnableInAssembly"	, ToolbarTextPosition.RightFromIcon	);
			toolbar1.AddDefaultItem(ShowFaceCutPmpId		, Strings.FaceCut						, Strings.FaceCutPmpHint								, 13, "ShowFaceCutPmp"		, "EnableInAssembly"	, ToolbarTextPosition.RightFromIcon	);
			// Spacers split the toolbar into groups: profile editing, joint and end-cap insertion,
			// BOM, assembly update, then tools and settings.
			toolbar1.AddSpacer();
			toolbar1.AddDefaultItem(ShowStdConnInsertPmpId	, Strings.InsertJoint					, Strings.InsertJointPmpHint							, 2	, "ShowStdConnInsertPmp", "EnableInAssembly"	, ToolbarTextPosition.BelowIcon		);
			toolbar1.AddDefaultItem(ShowFootInsertPmpId		, Strings.InsertEndCap					, Strings.InsertEndCapPmpHint							, 4	, "ShowFootInsertPmp"	, "EnableInAssembly"	, ToolbarTextPosition.BelowIcon		);
			toolbar1.AddDefaultItem(ShowDeleteConnPmpId		, Strings.DeleteConnections				, Strings.DeleteConnectionsPmpHint						, 3	, "ShowDeleteConnPmp"	, "EnableInAssembly"	, ToolbarTextPosition.BelowIcon		);
			toolbar1.AddSpacer();
			// The flyout has its own BOM icon strip. Its items carry icon indexes 5 and 6 and are
			// added to the toolbar only after they have been filled.
			var bomFlyout	= new Flyout1(BomFlyoutId, Strings.BillOfMaterials, Strings.BomHint		, bomIconList, ToolbarTextPosition.BelowIcon, "bom", "EnableInAssembly");
			bomFlyout.AddItem(ExportBomPmpId				, Strings.ExportBom						, Strings.ExportBomPmpHint								, 5, "ShowExportBomPmp"	, "EnableInAssembly");
			bomFlyout.AddItem(ShowMetadataPmpId				, Strings.WriteBeamMetadata				, Strings.WriteBeamMetadataHint							, 6, "ShowMetadataPmp"	, "EnableInAssembly");
			toolbar1.AddFlyout(bomFlyout);
			toolbar1.AddSpacer();
			// The icon index here is the value of SyncConnectionsId, which is 10. The beam sync
			// command at the end also uses 10.
			toolbar1.AddDefaultItem(UpdateAssemblyId		, Strings.UpdateAssembly				, Strings.UpdateAssemblyCommandHint						, SyncConnectionsId, "UpdateAssembly", "EnableInAssembly", ToolbarTextPosition.BelowIcon);
			toolbar1.AddSpacer();
			var toolFlyout	= new Flyout1(ToolFlyoutId, Strings.Tools, Strings.ToolsHint, toolIconList, ToolbarTextPosition.BelowIcon, "tool", "EnableInAssembly");
			toolFlyout.AddItem(ShowStdConnCreatePmpId, Strings.CreateJoint				, Strings.CreateJointPmpHint							, 1, "ShowStdConnCreatePmp"	, "EnableInAssembly");
			toolFlyout.AddItem(ShowFootCreatePmpId	, Strings.CreateEndCap				, Strings.CreateEndCapPmpHint							, 9, "ShowFootCreatePmp"	, "EnableInAssembly");
			toolbar1.AddFlyout(toolFlyout);
			// The database browser and settings entries use "EnableAlways" instead of
			// "EnableInAssembly". The browser's icon index comes from ShowSettingsWindowId, which
			// is 12, while the settings entry itself uses 7.
			toolbar1.AddDefaultItem(ShowDbBrowserId, Strings.DbBrowser, Strings.DbBrowserHint, ShowSettingsWindowId, "ShowDbBrowser", "EnableAlways", ToolbarTextPosition.BelowIcon);
			toolbar1.AddDefaultItem(ShowSettingsWindowId, Strings.Settings, Strings.SettingsDialogHint, 7, "ShowSettingsWindow", "EnableAlways", ToolbarTextPosition.BelowIcon);
			// Appended last and only when beam parsing is enabled. Its title and hint are literal
			// text, not entries from Strings.
			if (enableBeamParsing) toolbar1.AddDefaultItem(SyncBeamArchiveId, "Sync Beams", "Synchronize with the beam archive.", SyncConnectionsId, "SyncBeamArchive", "EnableAlways", ToolbarTextPosition.BelowIcon);
			
			return toolbar1;
		}
	}
}
