/*
 * Makes a rigged clothing item follow a character's pose. Init attaches the item under the
 * character's item loader and records every humanoid bone that the item's own animator maps.
 * LateUpdate then copies each recorded bone's local position and rotation from the character's
 * bone of the same type, after animation has run for the frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterCustomizationItem : MonoBehaviour, ICharacterCustomizationItem
{
    [SerializeField] private Animator _itemAnimator;

    private CharacterCustomizationItemLoader _trackedCharacter;
    private Dictionary<HumanBodyBones, Transform> _itemBones = new Dictionary<HumanBodyBones, Transform>();
    private CharacterCustomizationCategoryType _category;

    public CharacterCustomizationCategoryType Category { get { return _category; } set { _category = value; } }

    public void Init(CharacterCustomizationItemLoader trackedCharacter)
    {
        _trackedCharacter = trackedCharacter;

        transform.SetParent(trackedCharacter.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // Items are drawn 1.4 times larger in the Room_TopDown scene and at normal size in every
        // other scene.
        transform.localScale = Vector3.one * (SceneManager.GetActiveScene().name == LevelId.Room_TopDown.ToString() ? 1.4f : 1f);

        // Only bones that the item's rig maps are stored, so LateUpdate touches just those.
        // Dictionary.Add throws if Init runs twice on one item.
        foreach (HumanBodyBones bone in System.Enum.GetValues(typeof(HumanBodyBones)))
        {
            if (_itemAnimator.GetBoneTransform(bone) != null)
            {
                _itemBones.Add(bone, _itemAnimator.GetBoneTransform(bone));
            }
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }



    /// <summary>
    /// Until Init has run the dictionary is empty and nothing is copied. After that, the
    /// character's CharacterBones must hold every bone the item maps, or the lookup throws.
    /// </summary>
    void LateUpdate()
    {
        foreach (KeyValuePair<HumanBodyBones, Transform> boneToSynchronize in _itemBones)
        {
            boneToSynchronize.Value.localPosition = _trackedCharacter.CharacterBones[boneToSynchronize.Key].localPosition;
            boneToSynchronize.Value.localRotation = _trackedCharacter.CharacterBones[boneToSynchronize.Key].localRotation;
        }
    }


}
