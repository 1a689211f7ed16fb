/*
 * A six-row crossing street carrying the bird call graphics. The section adds no gameplay
 * elements; all its work happens in Fill, after the base fill.
 */
using _WildCity.Map;
using UnityEngine;

using _WildCity.Procedual;

/// <summary>
/// crossing street with the bird call graphics to show the powerup tutorial
/// </summary>
public class BirdCallPowerupTutorialSection : Section {
  [SerializeField]
  private Transform _birdCallGraphicsSection;

  public override int Length {
    get {
      return 6;
    }
  }

  protected internal override void OnCreateSection() {
  }

  protected override void FillGameplayLayout() {
  }

  public override void Fill(GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout) {
    base.Fill(gameplayLayout, genericGraphicsLayout);
    SpecialVisuals.SpawnCrossingStreet(new Point(0, 0), this, Length);

    // Each of the six rows, LogicalStartPosition through LogicalStartPosition + 5, is registered
    // as a horizontal lane with false as the flag.
    for (int i = 0; i < Length; i++) {
      SectionMapGenerator.RegisterHorizontalLane(LogicalStartPosition + i, false);
    }

    genericGraphicsLayout.AddPrefab(GetWorldPosition(Point.Zero), CurrentCurve, _birdCallGraphicsSection, new Point(1, 6), Vector3.one, Vector3.zero, 0, true);
  }
}
