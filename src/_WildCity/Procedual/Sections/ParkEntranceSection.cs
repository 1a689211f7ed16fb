/*
 * Two-row park entrance section, eight tiles wide, where the street is water except for a walkable
 * path. FillGameplayLayout turns the street tiles into water with collision, adds walkable
 * elements on columns -1 and 0, and then runs the base fill. CreateSpecialVisuals places the
 * section graphics and a river.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;
using MiveRix;
using System.Collections.Generic;
using UnityEngine;

namespace _WildCity.Procedual.Sections {

  public class ParkEntranceSection : Section {

    [SerializeField]
    private GraphicsSectionBehaviour _graphicsSection;

    public override int Length {
      get {
        return 2;
      }
    }

    protected override void FillGameplayLayout() {
      // Calls base.GetStreetTiles because the override below returns an empty list, and this loop
      // needs the real tiles.
      foreach (var pair in base.GetStreetTiles()) {
        MapElementWater water = new MapElementWater();
        CheckAddDirectionalBocker(water, pair.Position);
        AddGameplayElement(pair.Position, water, true);
        AddCollisionObject(pair.Position, water);
      }

      for (int y = 0; y < Length; y++) {
        for (int x = -1; x < 1; x++) {
          AddGameplayElement(new Point(x, y), new MapElementWalkable());
        }
      }

      base.FillGameplayLayout();
    }

    /// <summary>
    /// Water at x -2 and x 1 borders the walkable columns -1 and 0, so it gets a BlockDirection
    /// modifier aimed at the neighbouring walkable tile's world position.
    /// </summary>
    private void CheckAddDirectionalBocker(MapElementWater element, Point position) {
      if (position.X == -2) {
        Point worldPos = GetWorldPosition(new Point(-1, position.Y));
        element.AddModifier(MapElementModifier.BlockDirection, worldPos);
      }
      if (position.X == 1) {
        Point worldPos = GetWorldPosition(new Point(0, position.Y));
        element.AddModifier(MapElementModifier.BlockDirection, worldPos);
      }
    }

    public override List<Point> GetFreePlayerPath() {
      // Builds the path (0, 0), (0, 1). Since && binds tighter than ||, the list is rebuilt when
      // it is null, or when it is empty and Length is positive.
      if (_freePlayerPath == null || _freePlayerPath.Count == 0 && Length > 0) {
        _freePlayerPath = new List<Point>();
        for (int i = 0; i < Length; i++) {
          _freePlayerPath.Add(new Point(0, i));
        }
      }
      return _freePlayerPath;
    }

    public override List<StreetTileInformation> GetStreetTiles() {
      return new List<StreetTileInformation>(0);
    }

    protected override void CreateSpecialVisuals() {
      EnviormentGraphicsPlacer.PlaceGraphics(_graphicsSection.GraphicsSection, LogicalStartPosition, CurrentCurve, true, _genericGraphicsLayout);

      SpecialVisuals.SpawnRiver(Point.Zero, this, Length);
    }


    public override int CustomStreetWidth {
      get {
        return 8;
      }
    }

    protected internal override void OnCreateSection() {

    }
  }
}
