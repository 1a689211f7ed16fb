/*
 * Four-row section at the end of a zoo level, with a gate. CreateSpecialVisuals places the biome's
 * level-end graphics if there are any, horizontal lanes, level-filling ground and the gate prefab.
 * FillGameplayLayout puts two trigger blockers in row 2 that call ZooGateMesh.OpenGate when
 * something enters them.
 */
using _WildCity.Map;
using MiveRix;
using UnityEngine;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections {

  public class ZooEscapeSection : Section {

    [SerializeField]
    private Transform _gatePrefab;

    public override int Length {
      get {
        return 4;
      }
    }

    protected override void CreateSpecialVisuals() {
      var level = CurrentCurve.Biome.LevelendSection;
      if (level != null) {
        var sectionGraphics = level.GraphicsSection;
        EnviormentGraphicsPlacer.PlaceGraphics(sectionGraphics, SectionStartPosition, CurrentCurve, true, _genericGraphicsLayout);
      }

      // Registers 14 rows: the four inside the section with false, and the ten beyond it with
      // true.
      for (int i = 0 ; i < Length + 10; i++) {
        SectionMapGenerator.RegisterHorizontalLane(LogicalStartPosition + i, i >= Length);
      }
      SpecialVisuals.PlaceLevelFillingTile(LogicalStartPosition + Length, CurrentCurve, 25, CurrentCurve.Biome.DefaultGroundMesh);

      AddGraphicsElement(new Point(0, 1), _gatePrefab, Direction.D0, true);
    }

    protected internal override void OnCreateSection() { }

    protected override void FillGameplayLayout() {
      base.FillGameplayLayout();

      // x runs over 0 and 1, so the blockers go to (0, 2) and (-1, 2).
      for (int x = 0; x < 2; x++) {

        var blocker = new TriggerBlocker(() => DestroyGate());

        AddGameplayElement(new Point(-x, 2), blocker);
      }
    }

    private void DestroyGate() {
      if (Singleton<ZooGateMesh>.Instance) {
        Singleton<ZooGateMesh>.Instance.OpenGate();
      }
    }

    private class TriggerBlocker : MapElementBlocker {


      readonly System.Action _onDestroy;

      public TriggerBlocker(System.Action onDestroy)
        : base(GraphicsSections.BiomeType.Zoo, true, false, null, false) {

        _onDestroy = onDestroy;
      }


      /// <summary>
      /// Runs the callback on every entry, before the base collision handling decides the result.
      /// </summary>
      public override bool CollisionObjectEntered(ICollisionObject other) {

        if (_onDestroy != null) {
          _onDestroy();
        }

        return base.CollisionObjectEntered(other);
      }

    }
  }
}
