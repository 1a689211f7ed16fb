/*
 * Draws street, center stripe and sidewalk meshes for the whole procedural level from per-row lane
 * records. Initialize must run before RegisterSection, which adds one LaneInformation per logical
 * row using the curve's width. RegisterBlockedTile marks cells that are not plain street.
 * PlaceGraphics then walks from the first key to one past the last, merging unbroken rows into
 * segments of at most six. A run breaks at horizontal street lanes, blocked cells, curve changes,
 * and the first rows of direction-changing curves.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRix;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;

namespace _WildCity.Procedual {
  public class StreetGraphicsManager : ScriptableSingleton<StreetGraphicsManager> {

    /// <summary>
    /// Caps merged runs at six rows. It also sets sidewalk widths, since lanes wider than 6 get
    /// two-tile sidewalks, and lanes narrower than 6 get no center stripe.
    /// </summary>
    private const int
        MaxSegmentLength = 6;

    [SerializeField]
    private Mesh _verticalStripesMesh;

    [SerializeField]
    private Mesh _horizontalStripesMesh;

    [SerializeField]
    private VaryingLengthMesh _carTrailMesh;

    [SerializeField]
    private Mesh _streetLampMesh;

    /// <summary>
    /// Keyed by logical row. RegisterSection throws when a row is registered twice, because
    /// Dictionary.Add rejects duplicate keys.
    /// </summary>
    private Dictionary<int, LaneInformation> _laneInfoInfos;

    /// <summary>
    /// One past the last registered row; set in PlaceGraphics and used as the exclusive end of
    /// every walk.
    /// </summary>
    private int _logicalEndPosition;

    private enum StreetArea {
      Street,
      RightSidewalk,
      LeftSidewalk,
      RightInner,
      LeftInner
    }

    private class LaneInformation {

      public readonly Curve Curve;
      public readonly int Width;
      public readonly int SidewalkWidth;
      private bool[] _nonTiles;

      public LaneInformation(int width, Curve curve) {
        Width = width;
        this.Curve = curve;
        this.SidewalkWidth = width > MaxSegmentLength ? 2 : 1;
        _nonTiles = new bool[width];
      }

      /// <summary>
      /// Sidewalk and inner areas check one cell each. Street checks every cell between the
      /// sidewalks; for example, width 8 with SidewalkWidth 2 checks indices 2 to 5.
      /// </summary>
      public bool IsStreetComplete(StreetArea streetArea) {
        switch (streetArea) {
          case StreetArea.LeftSidewalk:
            return !_nonTiles[0];
          case StreetArea.LeftInner:
            return !_nonTiles[1];
          case StreetArea.RightSidewalk:
            return !_nonTiles[Width - 1];
          case StreetArea.RightInner:
            return !_nonTiles[Width - 2];
          case StreetArea.Street:
          default:
            for (var i = SidewalkWidth; i < Width - SidewalkWidth; i++) {
              if (_nonTiles[i])
                return false;
            }
            return true;

        }

      }

      public void RegisterBlockedTile(int horizontalPosition) {
        // Converts a centered X to an array index: with width 8, X -4 maps to 0 and X 3 maps to 7.
        // Out-of-range values are ignored.
        int index = horizontalPosition + Width / 2;
        if (index < _nonTiles.Length && index >= 0) {
          _nonTiles[index] = true;
        }
      }

      public bool IsTileFree(int position) {
        // Right-direction curves read the array mirrored, so position 0 checks the last cell.
        if (Curve.IsRightDirection) {
          return !_nonTiles[_nonTiles.Length - (1 + position)];
        } else {
          return !_nonTiles[position];
        }
      }

    }

    public VaryingLengthMesh CarTrailsMesh {
      get {
        return _carTrailMesh;
      }
    }

    public Mesh VerticalStripesMesh {
      get {
        return _verticalStripesMesh;
      }
    }

    public Mesh HorizontalStripesMesh {
      get {
        return _horizontalStripesMesh;
      }
    }

    public Mesh StreetLampMesh {
      get {
        return _streetLampMesh;
      }
    }

    public void Initialize() {
      _laneInfoInfos = new Dictionary<int, LaneInformation>();
    }

    public void RegisterSection(int logicalStartPosition, int length, Curve curve) {
      for (int i = logicalStartPosition; i < logicalStartPosition + length; i++) {
        _laneInfoInfos.Add(i, new LaneInformation(curve.Width, curve));
      }
    }

    public void RegisterBlockedTile(int logicalPosition, Point relativePosition) {
      _laneInfoInfos[logicalPosition + relativePosition.Y].RegisterBlockedTile(relativePosition.X);
    }

    public void PlaceGraphics(GenericGraphicsLayout layout, SectionMap map) {
      // Uses the first and last keys in the dictionary's enumeration order as the range, so at
      // least one row must be registered.
      var firstPosition = _laneInfoInfos.Keys.ToArray()[0];
      _logicalEndPosition = _laneInfoInfos.Keys.ToArray()[_laneInfoInfos.Count - 1] + 1;

      PlaceStreetTiles(map, firstPosition);

      PlaceCenterStripes(layout, map, firstPosition);

      PlaceSidewalkTiles(layout, map, firstPosition, StreetArea.RightSidewalk);
      PlaceSidewalkTiles(layout, map, firstPosition, StreetArea.RightInner);
      PlaceSidewalkTiles(layout, map, firstPosition, StreetArea.LeftSidewalk);
      PlaceSidewalkTiles(layout, map, firstPosition, StreetArea.LeftInner);

      PlaceStreetLamps(layout, map, firstPosition);

      // place ground for blocked lanes
      for (int i = firstPosition; i < _logicalEndPosition; i++) {
        // Rows that are blocked horizontally but are not street lanes get one row of side ground
        // on each side.
        if (map.HorizontalBlocked.Contains(i) && !map.HorizontalStreetLanes.Contains(i)) {
          var laneInfo = _laneInfoInfos[i];
          SpecialVisuals.PlaceSideGropund(i, laneInfo.Curve, 1, true);
          SpecialVisuals.PlaceSideGropund(i, laneInfo.Curve, 1, false);
        }
      }
    }

    private void PlaceStreetLamps(GenericGraphicsLayout layout, SectionMap map, int startPosition) {
      for (int position = startPosition; position < _logicalEndPosition; position++) {
      }

    }

    /// <summary>
    /// A complete run becomes one street mesh spanning several rows. On a broken row that is not a
    /// horizontal lane, each free cell gets its own tile. The walk advances by the segment length,
    /// or by one row when that is 0.
    /// </summary>
    private void PlaceStreetTiles(SectionMap map, int startPosition) {
      int position = startPosition;

      while (position < _logicalEndPosition) {
        bool partlySpawnable;
        int segmentLength = GetDistanceToNextInterruption(position, map.HorizontalStreetLanes, StreetArea.Street, out partlySpawnable);

        if (segmentLength < 0) {
          break;
        }

        var laneInformation = _laneInfoInfos[position];

        // make park streets full length
        if (laneInformation.Curve.Biome.BiomeType == GraphicsSections.BiomeType.Park) {
          // Forcing 0 and partlySpawnable sends park rows through the per-tile branch, unless the
          // row is a horizontal street lane.
          segmentLength = 0;
          partlySpawnable = true;
        }

        // full lanes, that are without player path, or not matching ... those are complete sections
        if (segmentLength > 0 && laneInformation.Width > 2) {
          // With width 8 and SidewalkWidth 2, the strip is 4 cells wide, starts at column 2, and
          // is segmentLength rows long.
          SpecialVisuals.PlaceStreetTile(position, laneInformation.Curve, laneInformation.Width - laneInformation.SidewalkWidth * 2, laneInformation.SidewalkWidth, segmentLength, laneInformation.Curve.Biome.StreetMesh);
        } else if (!map.HorizontalStreetLanes.Contains(position) && partlySpawnable) {
          // remaining parts of the street, that are not part of the lane. mot efficient, but the short number of remaining tiles make it affordable
          for (int i = laneInformation.SidewalkWidth; i < laneInformation.Width - laneInformation.SidewalkWidth; i++) {
            if (laneInformation.IsTileFree(i)) {
              SpecialVisuals.PlaceStreetTile(position, laneInformation.Curve, 1, i, 1, laneInformation.Curve.Biome.StreetMesh);
            }
          }
        }

        position += Mathf.Max(1, segmentLength);
      }

    }

    private void PlaceCenterStripes(GenericGraphicsLayout layout, SectionMap map, int startPosition) {
      // Starts one row early because the loop increments first. After a stripe is placed, the
      // extra increment skips the next row, so stripes land on every other eligible row.
      int position = startPosition - 1;

      while (position < _logicalEndPosition - 1) {
        position++;
        if (map.HorizontalStreetLanes.Contains(position)) {
          continue;
        }

        var curve = _laneInfoInfos[position].Curve;
        // Skips the first six rows of a direction-changing curve; the check below skips lanes
        // narrower than six tiles.
        if (position - curve.LogicalStartPosition <= MaxSegmentLength - 1 && curve.IsChangingDirection) {
          continue;
        }

        LaneInformation laneInfo = _laneInfoInfos[position];
        if (laneInfo.Width < MaxSegmentLength) {
          continue;
        }

        if (laneInfo != null) {
          PlaceCenterStripe(layout, position, laneInfo.Curve);
        }

        position++;
      }

    }
    
    private void PlaceSidewalkTiles(GenericGraphicsLayout layout, SectionMap map, int startPosition, StreetArea area) {
      int position = startPosition;

      while (position < _logicalEndPosition) {
        var laneInfo = _laneInfoInfos[position];

        if (area == StreetArea.LeftInner || area == StreetArea.RightInner) {
          if (laneInfo.SidewalkWidth <= 1) {
            position++;
            continue;
          }
        }

        // With width 8, the offset is 1 for the right sidewalk, 2 for right inner, 8 for left
        // sidewalk and 7 for left inner. Inner areas are skipped above on rows with single-tile
        // sidewalks.
        int horizontalOffset = 0;
        switch (area) {
          case StreetArea.RightSidewalk:
            horizontalOffset = 1;
            break;
          case StreetArea.LeftSidewalk:
            horizontalOffset = laneInfo.Width ;
            break;
          case StreetArea.RightInner:
            horizontalOffset = 2;
            break;
          case StreetArea.LeftInner:
            horizontalOffset = laneInfo.Width - 1;
            break;
        }

        bool partlySpawnable;

        int segmentLength = GetDistanceToNextInterruption(position, map.HorizontalStreetLanes, area, out partlySpawnable);

        if (segmentLength < 0) {
          break;
        }
        if (segmentLength > 0) {
          segmentLength = Mathf.Min(segmentLength, 8);
          PlaceSidewalkTiles(layout, position, laneInfo.Curve, horizontalOffset, segmentLength);
        }

        position += Mathf.Max(1, segmentLength);
      }

    }

    private void PlaceCenterStripe(GenericGraphicsLayout layout, int logicalPosition, Curve curve) {
      Point position = new Point(curve.GetWorldPosition(logicalPosition));
      if (curve.IsRightDirection) {
        position.Y -= 1; // offset to be center
      } else {
        position.X -= 2; // offset to be center
      }

      int angle = curve.IsRightDirection ? 0 : 90;

      layout.AddMesh(position, curve, VerticalStripesMesh, Point.One, Vector3.one, Vector3.zero, angle);

    }

    // horizontalOffset: positive for right ofset, negative for left
    private void PlaceSidewalkTiles(GenericGraphicsLayout layout, int logicalPosition, Curve curve, int horizontalOffset, int length) {
      Point position = new Point(curve.GetWorldPosition(logicalPosition));
      if (curve.IsRightDirection) {
        // Re-centers the offset on the street: with width 8, offset 1 becomes -3 on a
        // right-direction curve and 3 otherwise.
        horizontalOffset -= curve.Width / 2;
      } else {
        horizontalOffset = -horizontalOffset + curve.Width / 2;
      }

      VaryingLengthMesh sidewalkMesh = curve.Biome.SidewalkMesh;

      // Right-direction curves shift the mesh along Z and rotate it 90 degrees; others shift it
      // along X without rotation. The mesh length is picked by the row count.
      if (curve.IsRightDirection) {
        Vector3 meshOffset = new Vector3(0, 0, horizontalOffset);
        layout.AddMesh(position, curve, sidewalkMesh.GetMesh(length), Point.One, Vector3.one, meshOffset, 90);
      } else {
        Vector3 meshOffset = new Vector3(horizontalOffset, 0, 0);
        layout.AddMesh(position, curve, sidewalkMesh.GetMesh(length), Point.One, Vector3.one, meshOffset, 0);
      }
    }

    /// <summary>
    /// Counts rows from logicalPosition, up to six and never past the end, that share one curve,
    /// keep the area complete and are not horizontal street lanes. A result of 0 means the run
    /// breaks at once.
    /// </summary>
    private int GetDistanceToNextInterruption(int logicalPosition, List<int> horizontalLanes, StreetArea streetArea, out bool partlySpawnable) {
      partlySpawnable = true;
      
      if (logicalPosition >= _logicalEndPosition || _laneInfoInfos[logicalPosition] == null) {
        return 0;
      }

      int max = MaxSegmentLength;
      if (max + logicalPosition > _logicalEndPosition) {
        max = _logicalEndPosition - logicalPosition;
      }

      var laneInfo = _laneInfoInfos[logicalPosition];
      var curve = laneInfo.Curve;


      // The first Width rows of a direction-changing curve are never merged and are marked not
      // partly spawnable, so outside the Park biome no street tiles are placed there.
      if (logicalPosition - curve.LogicalStartPosition <= curve.Width - 1 && curve.IsChangingDirection) {
        partlySpawnable = false;
        return 0;
      }

      for (int i = 0; i < max; i++) {
        LaneInformation laneInformation = _laneInfoInfos[i + logicalPosition];

        if (laneInformation == null) {
          return i - 1;
        }

        if (!laneInformation.IsStreetComplete(streetArea) || horizontalLanes.Contains(i + logicalPosition) || laneInformation.Curve != curve) {
          return i;
        }
      }

      return max;
    }
  }
}
