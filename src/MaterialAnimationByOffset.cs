/*
 * Every 0.3 to 0.6 seconds, for as long as the object lives, shifts the main texture to a random
 * horizontal offset.
 */
using System.Collections;
using UnityEngine;

public class MaterialAnimationByOffset : MonoBehaviour
{
    [SerializeField] private MeshRenderer _renderer;

    private void Start()
    {
        StartCoroutine(nameof(Animation));
    }

    private IEnumerator Animation()
    {
        while (true)
        {
            _renderer.material.SetTextureOffset("_MainTex", new Vector2(Random.Range(0f, 1f),0));

            yield return new WaitForSeconds(Random.Range(.3f, .6f));
        }
    }
}
