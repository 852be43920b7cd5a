/*
 * Wraps a multi-change event handler so a route change can be confirmed before it happens. Callers
 * subscribe EventHandler rather than the wrapped handler. When a voyage has an active route and
 * the selection names a different route, the incoming sender and arguments are stored and an
 * Ok/Cancel message naming both routes is shown. ResponseHandler replays the stored event only if
 * the user confirms. In every other case the event is forwarded at once. Any exception during the
 * check, the prompt or the forwarding is swallowed, and the wrapped handler is not run.
 */
using System;

using Torrimex.Obdatra.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class ChangeRouteConfirmation
    {
        private ChartController _Controller;
        private MultiChangedEventHandler _WrappedHandler;
        /// <summary>
        /// Together with _Args, this holds the deferred event until the user answers. A second
        /// prompt raised before then overwrites both fields, so only the latest change can be
        /// replayed.
        /// </summary>
        private object _Sender;
        private MultiChangedEventArgs _Args;
        public readonly MultiChangedEventHandler EventHandler;

        public ChangeRouteConfirmation(ChartController controller, MultiChangedEventHandler handler)
        {
            _Controller = controller;
            _WrappedHandler = handler;
            EventHandler = new MultiChangedEventHandler(InternalMultiChangedEventHandler);
        }
        
        private void InternalMultiChangedEventHandler(object sender, MultiChangedEventArgs args)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            SelectionHandler selection = SharedModuleManager.SelectionHandler;

            try
            {
                // If there is no active route, or the selection is already the active route,
                // nothing needs confirming and the change goes straight through.
                if (voyage.HasActiveRoute 
                    && (voyage.CurrentRouteID != selection.SelectedRoute))
                {
                    _Sender = sender;
                    _Args = args;

                    RouteHandler routeHandler = SharedModuleManager.RouteHandler;

                    Route currentActiveRoute = routeHandler.Route(voyage.CurrentRouteID);
                    Route selectedRoute = routeHandler.Route(selection.SelectedRoute);

                    string messageFormat = LT.Get("_changeActiveRoute");
                    // The translated template uses '|' as its line break. Placeholder {0} receives
                    // the active route's name and {1} the selected route's name.
                    messageFormat = messageFormat.Replace('|', '\n');
                    
                    _Controller.PaneLocal.ShowMessage(
                        string.Format(
                             messageFormat
                            ,DisplayName(currentActiveRoute) 
                            ,DisplayName(selectedRoute))
                        ,LT.Get("Active Route Change")
                        ,LT.Get("Ok")
                        ,LT.Get("Cancel")
                        ,ResponseHandler);
                }
                else
                {
                    _WrappedHandler.Invoke(sender, args);
                }
            }
            catch
            {
                // Ignore the change route conformation if it causes an exception
            }
        }

        /// <summary>
        /// Cancelling drops the stored change, because the wrapped handler is then never called.
        /// </summary>
        private void ResponseHandler(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                _WrappedHandler.Invoke(_Sender, _Args);
            }
        }

        /// <summary>
        /// A null route, such as a route ID that resolves to nothing, is named after the current
        /// selection instead. A user object gives its name, a GlobePoint gives its latitude and
        /// longitude through the nautical format, and anything else gives "...". A temporary route
        /// whose first point belongs to a user object takes that object's name; otherwise the
        /// route's own name is used.
        /// </summary>
        private string DisplayName(Route route)
        {
            if (route == null)
            {
                object selectedObject = SharedModuleManager.SelectionHandler.SelectedObject;
                if (selectedObject is UserObject)
                {
                    return ((UserObject)selectedObject).Name;
                }
                else 
                if (selectedObject is GlobePoint)
                {
                    GlobePoint position = (GlobePoint)selectedObject;
                    return string.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude} {1:ns.Longitude}", position.LatDeg, position.LonDeg);
                }
                else
                {
                    return "...";
                }
            }
            else
            {
                if (route.IsTemporary)
                {
                    UserObject userObject = SharedModuleManager.UserObjectHandler.UserObject(route.Point(0));
                    if (userObject != null)
                    {
                        return userObject.Name;
                    }
                }
                return route.Name;
            }
        }
    }
}
