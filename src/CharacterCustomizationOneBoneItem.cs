/*
 * Attaches a rigid customization item to one chosen bone of the tracked character. Init parents it
 * to that bone, taken from the loader's CharacterBones map, and zeroes its local position and
 * rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterCustomizationOneBoneItem : MonoBehaviour, ICharacterCustomizationItem
{
    [SerializeField] private HumanBodyBones _boneToInstall;
    private CharacterCustomizationCategoryType _category;
    private CharacterCustomizationItemLoader _trackedCharacter;

    public CharacterCustomizationCategoryType Category { get { return _category; } set { _category = value; } }

    public void Init(CharacterCustomizationItemLoader trackedCharacter)
    {
        _trackedCharacter = trackedCharacter;

        Transform boneParent = _trackedCharacter.CharacterBones[_boneToInstall];

        transform.SetParent(boneParent);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        // The scale takes the sign of the parent's world x scale, so the item stays mirrored on a
        // mirrored bone. For example, a parent lossy x of -2 in Room_TopDown gives -1.4 on all
        // axes.
        transform.localScale = Mathf.Sign(transform.parent.lossyScale.x) * Vector3.one * (SceneManager.GetActiveScene().name == LevelId.Room_TopDown.ToString() ? 1.4f : 1f);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
