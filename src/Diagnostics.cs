/*
 * Walks the chart canvas layer by layer and checks each layer's settings and the shapes it holds
 * against what the drawing code is expected to leave there, recording each finding as a numbered
 * error in a report. CheckConsistency visits the layers in bottom-to-top z-order through the
 * per-layer check methods. Repair works only on the three route layers: it removes broken route
 * shapes and orphaned route point shapes and deletes empty or stray single-point routes. Both
 * public entry points open the report with StartReport and return the text from EndReport, so
 * every Error call made in between lands in that one report.
 */
#region Using Directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.VoyageControl;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Applications.AbstractChart;

#endregion

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Builds on CanvasDiagnostics, whose report methods, assertion helpers and _Canvas field every
	/// method here relies on.
	/// </summary>
	public class Diagnostics : CanvasDiagnostics, IDiagnostics
	{

		#region Constructor

		public Diagnostics(ChartCanvas canvas)
			: base(canvas)
		{
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Runs the ten layer checks in z-order and returns the report text. An exception stops the
		/// remaining layers and is recorded as error 999 together with the index of the layer that
		/// threw; for example, a throw inside CheckRouteEditLayer reports "#7". The report is
		/// closed in finally, so a report is returned either way.
		/// </summary>
		public string CheckConsistency()
		{
			string res = string.Empty;
			StartReport();

			// Declared outside the try so that the catch block can still report which layer was
			// being checked.
			int layerIndex = 0;
			// shield the customer from any exceptions that may occur (application code contains bugs!)
			try
			{
				// Check each layer. This algorithm mimics the drawing algorithm in Draw()
				for (; layerIndex <= 9; layerIndex++)
				{
					switch(layerIndex) // loops can't have intentional fall throughs -> use switch
					{
							// --> zOrder bottom:
						case 0: CheckWindowLayer(); break;
						case 1: CheckDebugLayer(); break;
						case 2: CheckZoneLayer(); break;
						case 3: CheckWaypointLayer(); break;
						case 4: CheckPassiveRouteLayer(); break;
						case 5: CheckActiveRouteLayer(); break;
						case 6: CheckChartInfoLayer(); break;
						case 7: CheckRouteEditLayer(); break;
						case 8: CheckVesselLayer(); break;
						case 9: CheckInteractionLayer();	break;
						default: break;
					}
				}
			}
			catch(Exception ex)
			{
				// The format arguments are {0} a newline, {1} the full exception text and {2} the
				// failing layer index.
				Error(999, "{0}Exception during consistency check #{2}:{0}{1}", Environment.NewLine, ex.ToString(), layerIndex);
			}

			finally
			{
				res = EndReport();
			}

			return res;
		}

		private void CheckWindowLayer()
		{
			Layer layer = AssertDefaultLayerSettings("Window");
			if (layer == null) return; // can't continue if layer not as expected

			// The last two arguments are the minimum and maximum count, so 1, 1 requires exactly
			// one shape of each of these types.
			AssertShapeCount(layer, typeof(ScaleSymbol), 1, 1);
			AssertShapeCount(layer, typeof(DepthUnitIndicator), 1, 1);
			AssertShapeCount(layer, typeof(PanZone), 1, 1);
		}

		private void CheckDebugLayer()
		{
			// The Debug layer is checked against explicit settings instead of the defaults used by
			// the other layers.
			Layer layer = AssertLayerSettings("Debug", LayerSetting.Visible, LayerSetting.Findable, LayerSetting.Enabled);
			if (layer == null) return; // can't continue if layer not as expected

			AssertShapeCount(layer, typeof(CenterSymbolForChart), 1, 1);
			AssertShapeCount(layer, typeof(CounterSymbol), 1, 1);
			AssertShapeCount(layer, typeof(GeoSymbol), 1, 1);
			// The debug text is optional: zero or one such shape is accepted.
			AssertShapeCount(layer, typeof(DebugTextSymbol), 0, 1);
		}

		private void CheckZoneLayer()
		{
			Layer layer = AssertDefaultLayerSettings("Zone");
			if (layer == null) return; // can't continue if layer not as expected

			AssertShapeCount(layer, typeof(GuardZoneSymbol), 1, 1);
		}

		private void CheckWaypointLayer()
		{
			Layer layer = AssertDefaultLayerSettings("WayPoint");
			if (layer == null) return; // can't continue if layer not as expected

			// The loop below still casts with "as", so a shape of another type is reported by this
			// assertion but skipped rather than failing the cast.
			AssertShapeType(layer, typeof(UserObjectShape));
			IList shapes = layer.FindAll();
			foreach (IShape shape in shapes)
			{
				UserObjectShape uoshape = shape as UserObjectShape;
				if (uoshape != null)
				{
					// Every following check reads the cached user object, so an uncached one is
					// reported as 201 and the shape is skipped.
					UserObject uobj = uoshape.GetUserObject();
					if (uobj == null)
					{
						Error(201, "Not cached: " + uoshape); // error already reported by UserObjectHandler
						continue;
					}
					string uoinfo = String.Format(": {0} -> {1} @ {2}", uoshape, uobj.Name, uobj.Position);
					if(uobj.Name == string.Empty)
						Error(202, "No name" + uoinfo);
					if(uobj.Position.IsZero)
						Error(203, "Zero position?" + uoinfo);
					if(!uobj.Display)
						Error(204, "uobj.Display==false, but displayed anyway" + uoinfo);
					if(uobj.Geometry != null)
						Error(205, "Has geometry" + uoinfo);
					// An auto-delete waypoint is expected to be untouched: its name still starts
					// with the translated waypoint prefix, it has no notes and it has no warning
					// zones.
					if(uobj.AutoDelete)
					{
						string autodel = "AutoDelete, but ";
						if(!uobj.Name.StartsWith(LT.Get("_PrefixWaypoint")))
							Error(207, autodel + "name changed" + uoinfo);
						if(!string.IsNullOrEmpty(uobj.Notes))
							Error(208, autodel + "notes filled in" + uoinfo);
						if(uobj.WarningZones != null)
							Error(209, autodel + "has warning zone" + uoinfo);
					}
					if(uobj.OneOf(UserObjectFlags.Movable) && !uobj.OneOf(UserObjectFlags.MOB))
						Error(210, "Movable MOB" + uoinfo);
				}
			}
		}

		private void CheckPassiveRouteLayer()
		{
			// The generic route rules run first. Then the current route and its current route
			// point must not appear on the passive Route layer, because CheckActiveRouteLayer
			// expects them on ActiveRoute.
			CheckRoutes("Route");

			VoyageHandler voyage = SharedModuleManager.VoyageHandler;
			
			// check current routes:

			Guid current = voyage.CurrentRouteID;
			// With no current route (Guid.Empty), only the generic checks apply.
			if (current != Guid.Empty)
			{
				Layer layer = _Canvas.GetLayer("Route");
				if (layer != null)
				{
					RouteShape routeShape = (RouteShape) layer.FindFirst( new SearchByRouteID(current) );
					if (routeShape != null) 
						Error(231, "Active route {0} in {1}", current, "Route");

					Guid currentPoint = voyage.CurrentRoutePointID;
					RoutePointShape pointShape = (RoutePointShape) layer.FindFirst( new SearchByRoutePointID(currentPoint) );
					if (pointShape != null)
						Error(232, "Current route waypoint {0} in {1}", currentPoint, "Route");
				}
			}
		}

		private void CheckActiveRouteLayer()
		{
			// ActiveRoute may hold only the current route's shape and that route's point shapes,
			// and any other shape type is error 243. A point shape with a null RouteShape passes
			// here; CheckRoutes reports it as 218.
			CheckRoutes("ActiveRoute");
			VoyageHandler voyage = SharedModuleManager.VoyageHandler;
			Guid current = voyage.CurrentRouteID;

			if (current != Guid.Empty)
			{
				Layer layer = _Canvas.GetLayer("ActiveRoute");
				if (layer != null)
				{	
					IList shapes = layer.FindAll();
					RouteShape routeShape;
					RoutePointShape pointShape;
					foreach (IShape shape in shapes)
					{
						if (shape is RouteShape)
						{
							routeShape = (RouteShape) shape;
							if (routeShape.ID != current)
								Error(241, "Non-current route '{0}' in {1}", routeShape, "ActiveRoute");
						}
						else if (shape is RoutePointShape)
						{
							pointShape = (RoutePointShape) shape;
							if (pointShape.RouteShape != null && pointShape.RouteShape.ID != current)
								Error(242, "Route point '{0}' of non-current route {1} in {2}", pointShape, current, "ActiveRoute");
						}
						else
							Error(243, "Invalid shape '{0}' in {1}", shape, "ActiveRoute");
					}
				}
			}
		}

		private void CheckRouteEditLayer()
		{
			// Same rules as ActiveRoute, but keyed by the ID of the route being edited from
			// SelectionHandler, and checked only while an edit is in progress.
			CheckRoutes("EditRoute");
			SelectionHandler selector = SharedModuleManager.SelectionHandler;
			Guid editedId = selector.Edited;

			if (editedId != Guid.Empty)
			{
				Layer layer = _Canvas.GetLayer("EditRoute");
				if (layer != null)
				{	
					IList shapes = layer.FindAll();
					RouteShape routeShape;
					RoutePointShape pointShape;
					foreach (IShape shape in shapes)
					{
						if (shape is RouteShape)
						{
							routeShape = (RouteShape) shape;
							if (routeShape.ID != editedId)
								Error(251, "Non-edited route '{0}' in {1}", routeShape, "EditRoute");
						}
						else if (shape is RoutePointShape)
						{
							pointShape = (RoutePointShape) shape;
							if (pointShape.RouteShape != null && pointShape.RouteShape.ID != editedId)
								Error(252, "Route point '{0}' of non-edited route {1} in {2}", pointShape, editedId, "EditRoute");
						}
						else
							Error(253, "Invalid shape '{0}' in {1}", shape, "EditRoute");
					}
				}
			}
		}


		/// <summary>
		/// Shared by the three route layers. Each shape must be exactly a RouteShape or a
		/// RoutePointShape, because GetType is compared and subclasses are not accepted; anything
		/// else is error 215. Some rules depend on the layer name: EditRoute tolerates empty routes
		/// and uncached points, and skips the cache comparisons.
		/// </summary>
		private void CheckRoutes(string layerName)
		{
			Layer layer = AssertDefaultLayerSettings(layerName);
			if (layer == null) return; // can't continue if layer not as expected

			IList shapes = layer.FindAll();
			string logPrefix = "Layer " + layer.Name + ": ";

			// Keyed by the shape itself, so a shape that FindAll returns twice is caught as 227.
			// Detection depends on the shape's equality and hash code.
			Hashtable shapeHash = new Hashtable();
			Type shapeType;
			RouteShape routeShape;
			int routePointCount;
			string pointPrefix;
			RoutePointShape routePointShape;
			Layer foundLayer;
			
			foreach(IShape shape in shapes)
			{
				// check for doubles
				if(shapeHash.ContainsKey(shape))
					Error(227, "Multiple {0}. Layer {1}", shape, layerName);
				else
					shapeHash[shape] = shape;

				shapeType = shape.GetType();
				if(shapeType == typeof(RouteShape))
				{
					// check for empty route shape
					routeShape = (RouteShape) shape;
					routePointCount = routeShape.Count;
					// An empty route is allowed only on EditRoute. Route additionally needs at
					// least two points, so a one-point route is error 229 on Route but passes on
					// ActiveRoute.
					if(layerName != "EditRoute" && routePointCount == 0)
						Error(226, logPrefix + "RouteShape length 0: " + routeShape);
					if(layerName == "Route" && routePointCount < 2)
						Error(229, logPrefix + "RouteShape length < 2: " + routeShape);

					for(int i=0; i < routePointCount; i++)
					{
						pointPrefix = logPrefix + "RouteShape {0}[{1}]: ";
						routePointShape = routeShape[i] as RoutePointShape;

						// check valid RoutePointShape in route shape
						if(routePointShape == null)
							Error(216, pointPrefix + "not a RoutePointShape", routeShape, i, routeShape[i]);

						// check that RoutePointShape is in the right layer
						// (could be FindOne, but wait until issues happen before doing extra work)
						_Canvas.FindFirst(new CanvasDiagnostics.SearchShape(routePointShape), out foundLayer);
						// foundLayer is the layer where the canvas-wide search located the point
						// shape, and it must be the same layer that holds its route shape.
						if(foundLayer != layer)
							Error(217, pointPrefix + "in wrong layer. {0} found in {1} instead.", routeShape[i], foundLayer);
					}
				} 
				else if(shapeType == typeof(RoutePointShape))
				{
					// check not orphaned
					routePointShape = (RoutePointShape) shape;
					// A point shape without a parent route is error 218, and nothing else is
					// checked for it.
					RouteShape parentRouteShape = routePointShape.RouteShape;
					if(parentRouteShape == null)
					{
						Error(218, logPrefix + "Null RouteShape: " + routePointShape.ToString());
						continue;
					}

					// check is cached
					RoutePoint rp = routePointShape.RoutePoint();
					// A missing cache entry is expected during route editing, so it is reported
					// only on the other layers; in both cases there is nothing left to compare.
					if(rp == null)
					{
						if(layerName != "EditRoute") // never cached during route edit
							Error(219, logPrefix + "Not cached: " + routePointShape);
						continue;
					}

					// check identical to RP cache if on ActiveRoute or Route layers
					if(routePointShape.LocalEditMode || layerName == "EditRoute")
						continue;

					// Only point shapes on Route or ActiveRoute that are not in local edit mode
					// reach here. Their position must match the cached route point exactly, and so
					// must their WaypointID.
					if(!routePointShape.Position.ExactlyEquals(rp.Position))
						Error(225, logPrefix + "Position mismatch RPS {0} != RP {1} for {2}", 
							routePointShape.Position, rp.Position, rp.ID);
					if(routePointShape.WaypointID != rp.WaypointID)
						Error(228, logPrefix + "WaypointID mismatch RPS {0} != RP {1}", 
							routePointShape.WaypointID, rp.WaypointID);

					// check assoc user object is present & cached, and shape also present and is same position
					if(rp.WaypointID == Guid.Empty) // (user waypoint or book/memory waypoint)
						continue;

					// A point tied to a user waypoint needs that user object cached, its shape
					// present on the WayPoint layer at exactly the same position, and the object
					// not flagged NoWaypoint. The position test compares the shapes, although
					// message 223 prints the user object's position.
					Guid id = rp.WaypointID;
					UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(id);
					if(uo == null)
						Error(221, logPrefix + "Ref to uncached UserObject: " + id);

					UserObjectShape uoShape = _Canvas.GetLayer("WayPoint").FindFirst( new SearchByUserObjectID(id) ) as UserObjectShape;

					if(uoShape == null)
						Error(222, logPrefix + "UserObjectShape missing (red x), referenced by: " + routePointShape);

					else if(uo != null)
					{
						if(!uoShape.Position.ExactlyEquals(routePointShape.Position))
							Error(223, logPrefix + "Position mismatch (purple ^) RPS {0} != UO {1}, {2}",
								routePointShape.Position, uo.Position, uo.Name);
						if(uo.OneOf(UserObjectFlags.NoWaypoint))
							Error(224, logPrefix + "'NoWaypoint' UserObject {0} is referenced by {1}", uo.Name, rp.ID);
					}
				
				}
				else
				{
					// Any shape type other than the two route shape types is foreign on a route
					// layer.
					Error(215, logPrefix + "Shape {0}: layer {1}", shape, layer.Name);
				}
			}
		}

		public void CheckChartInfoLayer()
		{
			// check for at most one object info shape and one position marker
			Layer layer = AssertDefaultLayerSettings("Info");
			if (layer == null) return; // can't continue if layer not as expected

			// The ObjectInfo flag sets the upper bound: when it is off, no ObjectInfoShape is
			// allowed; when it is on, at most one. The marker bound follows the same pattern, with
			// a zero marker position meaning no marker is allowed.
			int count = ((ChartCanvas)_Canvas).ObjectInfo ? 1 : 0;
			AssertShapeCount(layer, typeof(ObjectInfoShape), 0, count);
			
			count = SharedModuleManager.SelectionHandler.MarkerPosition.IsZero ? 0 : 1;
			AssertShapeCount(layer, typeof(PositionMarker), 0, count);
		}

		public void CheckVesselLayer()
		{
			// check for one or less of each type of vessel shape
			Layer layer = AssertDefaultLayerSettings("Vessel");
			if (layer == null) return; // can't continue if layer not as expected

			AssertShapeCount(layer, typeof(TrackShape), 0, 1);
			AssertShapeCount(layer, typeof(NavigationSymbol), 1, 1);
			AssertShapeCount(layer, typeof(BoatShapeSelector), 1, 1);
		}

		public void CheckInteractionLayer()
		{
			// check for one or less of each type of symbol shape
			Layer layer = AssertDefaultLayerSettings("Interaction");
			if (layer == null) return; // can't continue if layer not as expected

			AssertShapeCount(layer, typeof(RangeBearingIH), 0, 1);
			AssertShapeCount(layer, typeof(WarningZoneIH), 0, 1); 
		}

		/// <summary>
		/// Repairs Route, ActiveRoute and EditRoute in that order. An exception stops the remaining
		/// layers and is logged as 999, after which the report is still returned by EndReport.
		/// </summary>
		public string Repair()
		{
			try
			{
				StartReport();
				RepairRoutes("Route");
				RepairRoutes("ActiveRoute");
				RepairRoutes("EditRoute");
			}
			catch(Exception ex)
			{
				Error(999, "{0}Exception during repair: {0}{1}", Environment.NewLine, ex.ToString());
			}
			return EndReport();
		}

		/// <summary>
		/// Forces the layer enabled and findable, then makes three passes. The first pass sorts
		/// route shapes: duplicates, uncached routes and routes with missing point shapes are
		/// removed from the layer, while empty routes and single-point routes that are not current
		/// are queued for deletion. The second pass removes point shapes whose parent did not end
		/// up valid. The third pass deletes the queued routes through RouteHandler.
		/// </summary>
		private void RepairRoutes(string layerName)
		{
			Layer layer = _Canvas.GetLayer(layerName);
			if (layer == null) return; // can't continue if layer not as expected
			layer.Enabled = true;
			layer.Findable = true;

			IList shapes = layer.FindAll();
			string logPrefix = "Layer " + layer.Name + ": ";

			Hashtable validRouteShapes = new Hashtable();
			ArrayList deleteRoutes = new ArrayList();
			RouteShape routeShape;
			RouteShape removeRouteShape;
			int routePointCount;
			RoutePointShape routePointShape;
			
			foreach(IShape shape in shapes)
			{
				routeShape = shape as RouteShape;
				if(routeShape != null)
				{
					removeRouteShape = null;
					routePointCount = routeShape.Count;

					// check for empty route shape
					if(routePointCount == 0)
					{
						// A queued route stays on the layer and is never added to
						// validRouteShapes. Its point shapes are therefore removed in the second
						// pass, and the route itself is deleted in the third.
						deleteRoutes.Add(routeShape);
						Error(301, "{0}RouteShape {1}: empty", logPrefix, routeShape.ID);
					}
					else if(routePointCount == 1 && routeShape.ID != SharedModuleManager.VoyageHandler.CurrentRouteID)
					{
						// A single-point route survives only when it is the current route, for
						// example an active route with one point so far.
						deleteRoutes.Add(routeShape);
						Error(302, "{0}RouteShape {1}: 1 point", logPrefix, routeShape.ID, routeShape.Count);
					}
						
					// check for duplicate other route shape with this ID
					else if(validRouteShapes.ContainsKey(routeShape))
					{
						removeRouteShape = routeShape;
						Error(303, "{0}Removed duplicate RouteShape {1}", logPrefix, routeShape.ID);
					}

					// check RouteShape is cached
					else if(routeShape.Route() == null)
					{
						removeRouteShape = routeShape;
						Error(304, "{0}Removed uncached RouteShape {1}", logPrefix, routeShape.ID);
					}

					// check all child shapes exist
					else
					{
						// The route is valid only if each child is a RoutePointShape that can be
						// found on this layer by its RoutePointID. The first failure marks the
						// route for removal.
						for (int j = 0; j < routeShape.Count; j++)
						{
							routePointShape = routeShape[j] as RoutePointShape;
							if(routePointShape == null || layer.FindFirst(new SearchByRoutePointID(routePointShape.RoutePointID)) == null)
							{
								removeRouteShape = routeShape;
								break;
							}
						}
						// all child shapes exist
						if(removeRouteShape == null)
						{
							// The second pass uses this table to decide which point shapes
							// survive.
							validRouteShapes[routeShape] = routeShape; // add to valid hash
						}
					}

					// commit removal
					if(removeRouteShape != null)
					{
						try
						{
							// A failure to remove the route shape is swallowed, so the repair goes
							// on.
							layer.Remove(routeShape);
						}
						catch // ignore: may not exist
						{}
					}
				}
			}

			// get rid of RoutePointShapes where the RouteShape doesn't exist
			RoutePointShape pointShape;
			foreach(IShape shape in shapes)
			{
				pointShape = shape as RoutePointShape;
				if(pointShape != null)
				{
					// Removes point shapes whose parent is null, was removed above, or was queued
					// for deletion.
					if(pointShape.RouteShape == null || !validRouteShapes.ContainsKey(pointShape.RouteShape))
					{
						layer.Remove(pointShape);
						Error(304, "{0}Removed RPS {1}", logPrefix, pointShape.RoutePointID);
					}
				}
			}

			// delete the invalid routes
			foreach(RouteShape rs in deleteRoutes)
			{
				Error(305, "{0}Deleting Route {1}", logPrefix, rs.ID);
				try
				{
					// A failure here is swallowed, so the remaining queued routes are still
					// processed.
					SharedModuleManager.RouteHandler.DeleteRoute(rs.ID, true);
				}
				catch // ignore: may already be deleted
				{}
			}
		}
		#endregion
	}
}
