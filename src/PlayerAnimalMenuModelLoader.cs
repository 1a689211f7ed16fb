/*
 * Keeps one model of the selected animal under this object for the menu. It rebuilds the model on
 * enable, on inventory load and on each selection change, but only when none exists or the type
 * differs. A rebuild destroys the old model, frees unused assets, and places the new one with that
 * animal's menu scale and offset and the menu material. DoJump plays a two-step jump on the
 * current model.
 */
using MiveRix;
using UnityEngine;
using _WildCity.Data;

public class PlayerAnimalMenuModelLoader : Singleton<PlayerAnimalMenuModelLoader>
{
    [SerializeField] private Material _animalMaterial;
    private GameObject _spawnedAnimal;
    private AnimalType _spawnedAnimalType;

    protected override void Awake()
    {
        base.Awake();
        if(!PlayerInventory.HasLoaded) PlayerInventory.Loaded          += OnEnable;
        PlayerInventory.SelectedanimalChanged                          += OnEnable;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerInventory.SelectedanimalChanged -= OnEnable;
    }

    public void DoJump()
    {
        if(_spawnedAnimal != null)
        {
            _spawnedAnimal.GetComponent<Animator>().SetTrigger("PreJump");
            // Jump fires 0.1 s after PreJump, and PreJump is cleared then so it can't fire again
            // later.
            this.DelayExec(0.1f, () =>
            {
                _spawnedAnimal.GetComponent<Animator>().SetTrigger("Jump");
                _spawnedAnimal.GetComponent<Animator>().ResetTrigger("PreJump");
            });
        }
    }

    public void OnEnable()
    {
        // Repeated enables or events for the same animal keep the existing model.
        if(_spawnedAnimal == null || _spawnedAnimalType != PlayerInventory.SelectedAnimalType)
        {
            _spawnedAnimalType = PlayerInventory.SelectedAnimalType;
            if(_spawnedAnimal != null)
                Destroy(_spawnedAnimal);
            Resources.UnloadUnusedAssets();
            var animalTransform = AnimalPrefabSettings.Instance.InstantiateAnimal(_spawnedAnimalType);
            var adjustment = AnimalPrefabSettings.Instance.GetMenuAdjustment(_spawnedAnimalType);
            animalTransform.gameObject.SetLayer("Player", true);

            // Scale is read before SetParent, which by default keeps the world transform and so
            // can change localScale; a scale of 1.2 with factor 0.5 gives 0.6.
            var scale = animalTransform.localScale*adjustment.MenuScaleFactor;
            animalTransform.SetParent(transform);
            animalTransform.localScale = scale;
            animalTransform.localPosition = adjustment.MenuOffset;
            animalTransform.localRotation = Quaternion.identity;
            animalTransform.GetComponentInChildren<SkinnedMeshRenderer>().material = _animalMaterial;
            _spawnedAnimal = animalTransform.gameObject;
        }
    }
}
