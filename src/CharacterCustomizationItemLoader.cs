/*
 * Builds a character's visible equipment from its saved and preview customization choices and
 * keeps it in step with them. Start first maps the humanoid bones from the Animator. It then takes
 * the chest, face, head and legs choices and instantiates each matching config's prefabs through
 * the Zenject container, initialising them with this loader and tagging them with their category.
 * Because it subscribes to each choice, a change destroys that category's loaded pieces and
 * instantiates the new item's prefabs. OnDestroy removes the subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;
using Zenject;
using UnityEngine;

public class CharacterCustomizationItemLoader : MonoBehaviour
{
	[Inject]
	private DiContainer _diContainer;
	[SerializeField]
	private RunnerCharacterID _character;
    [SerializeField]
    private Animator _characterAnimator;
	/// <summary>
	/// One record per category for this character; the loader listens to each of them.
	/// </summary>
	private List<CharacterCustomizationEquippedItem> _equippedItemsConfigs = new List<CharacterCustomizationEquippedItem>();
	/// <summary>
	/// Every instantiated piece, tagged with its category, so that a change can find and destroy
	/// just that category's pieces.
	/// </summary>
	private List<ICharacterCustomizationItem> _loadedEquipment = new List<ICharacterCustomizationItem>();
    /// <summary>
    /// Humanoid bones present on this character's Animator, exposed to items through
    /// CharacterBones.
    /// </summary>
    private Dictionary<HumanBodyBones, Transform> _characterBones = new Dictionary<HumanBodyBones, Transform>();

    public Dictionary<HumanBodyBones, Transform> CharacterBones
    {
        get
        {
            return this._characterBones;
        }
    }

    private void Start()
    {
        // Bones are mapped before items load, so they are already filled when each item's Init
        // receives this loader.
        this.RecordCharacterBones();
        this.LoadItems();
    }

    private void RecordCharacterBones()
    {
        foreach (HumanBodyBones value in Enum.GetValues(typeof(HumanBodyBones)))
        {
            // GetBoneTransform gives null for bones the avatar does not map, and those bones are
            // skipped.
            if (this._characterAnimator.GetBoneTransform(value) != null)
            {
                this._characterBones.Add(value, this._characterAnimator.GetBoneTransform(value));
            }
        }
    }

    private void LoadItems()
    {
        List<CharacterCustomizationItemConfig> allItemConfigs = CharacterCustomizationItemConfigHolder.Load().Configs;

        this._equippedItemsConfigs = new List<CharacterCustomizationEquippedItem>() 
        {
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Chest),
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Face), 
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Head), 
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Legs)
        };

        this._equippedItemsConfigs.ForEach((CharacterCustomizationEquippedItem equippedItem) => 
        {
            equippedItem.OnEquippedItemChanged += OnEquippedItemsChanged;

            // In the customization scene a preview wins unless it is "None". With preview "Cap"
            // and saved "Hat", Cap is shown; with preview "None", Hat is shown. In other scenes
            // only the saved name counts.
            string clothName = SceneManager.GetActiveScene().name == LevelId.CharacterCustomization.ToString() ? (equippedItem.PreviewItemName != CharacterCustomizationEquippedItem.NoneItem ? equippedItem.PreviewItemName : equippedItem.EquippedItemName) : equippedItem.EquippedItemName;
            if (clothName != CharacterCustomizationEquippedItem.NoneItem)
            {
                CharacterCustomizationItemConfig itemToEquip 
                = allItemConfigs.Find(obj => obj.Character == _character && obj.Category == equippedItem.Category && obj.Name == clothName);
                if (itemToEquip != null)
                {
                    // One config can yield several prefab instances, each created through the
                    // container so that its injections are filled.
                    List<ICharacterCustomizationItem> items = itemToEquip.GetPrefabs().Select(item => _diContainer.InstantiatePrefabForComponent<ICharacterCustomizationItem>(item)).ToList();
                    items.ForEach(currentEquippedItem => 
                    {
                        currentEquippedItem.Init(this);
                        currentEquippedItem.Category = equippedItem.Category;
                        this._loadedEquipment.Add(currentEquippedItem);
                    });
                }
            }
        });
    }

    private void OnEquippedItemsChanged(CharacterCustomizationEquippedItem changedItem)
    {
        string clothName = SceneManager.GetActiveScene().name == LevelId.CharacterCustomization.ToString() ? (changedItem.PreviewItemName != CharacterCustomizationEquippedItem.NoneItem ? changedItem.PreviewItemName : changedItem.EquippedItemName) : changedItem.EquippedItemName;
        // FindAll returns a separate list, so removing entries from _loadedEquipment inside this
        // loop is allowed.
        this._loadedEquipment.FindAll(obj => obj.Category == changedItem.Category).ForEach(loadedEquipment => 
        {
            this._loadedEquipment.Remove(loadedEquipment);
            loadedEquipment.Destroy();
        });
        // The old pieces are removed even when the new name is None, which leaves that category
        // bare.
        if (clothName != CharacterCustomizationEquippedItem.NoneItem)
        {
            List<CharacterCustomizationItemConfig> allItemConfigs = CharacterCustomizationItemConfigHolder.Load().Configs;
            CharacterCustomizationItemConfig itemToEquip 
            = allItemConfigs.Find(obj => obj.Character == _character && obj.Category == changedItem.Category && obj.Name == clothName);
            // As in loading, an unknown name leaves the category empty.
            if (itemToEquip == null)
                return;
            var items = itemToEquip.GetPrefabs().Select(item => _diContainer.InstantiatePrefabForComponent<ICharacterCustomizationItem>(item)).ToList();
            items.ForEach(newItem => 
            {
                newItem.Init(this);
                newItem.Category = changedItem.Category;
                this._loadedEquipment.Add(newItem);
            });
        }
    }

    /// <summary>
    /// Fetches the four records again and sets each preview to None. A record with no preview but a
    /// saved "Hat" still counts as changed and raises its event, because the getter returns Hat.
    /// </summary>
    public void ResetPreviewItems()
    {
        this._equippedItemsConfigs = new List<CharacterCustomizationEquippedItem>()
        {
           
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Chest), 
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Face), 
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Head), 
            GameSettings.GetEquippedItem(_character, CharacterCustomizationCategoryType.Legs)
        };
        this._equippedItemsConfigs.ForEach(obj => obj.UnequipPreview());
     }

    private void OnDestroy()
    {
        // Unsubscribes from the records currently held in the list.
        this._equippedItemsConfigs.ForEach(obj =>
        {
            obj.OnEquippedItemChanged -= OnEquippedItemsChanged;
        });
    }
}
