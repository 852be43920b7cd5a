/*
 * Names of dialog menus. MenuController.GetMenu uses each value's ToString as the name attribute
 * it looks up in Menus.xml, so renaming a member needs the same change in that file.
 */
namespace Torrimex.Obdatra.UI
{
    public enum ApplicationDialogMenu
    {
        DialogPositionInput,
        DialogAISList,
        DialogAISMessagesList,
        dlgApplicationDialogTideInfo,
        dlgApplicationDialogAISDetails,
        dlgApplicationDialogAISMsgDetails,
        dlgApplicationDialogObjectInfo,
        dlgApplicationDialogPhotos,
        dlgApplicationDialogRouteDetails,
        dlgApplicationDialogSelectWaypoint,
        dlgApplicationDialogSelectRoute,
        dlgApplicationDialogChartOverlays,
        dlgApplicationDialogRouteLibrary,
        dlgApplicationDialogTrackLibrary,
        dlgApplicationDialogWaypointDetail,
        dlgApplicationDialogWaypointLibrary
    }
}
