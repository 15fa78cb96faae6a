/*
 * Counts collectable pickups: a collider tagged as collectable that enters this trigger is
 * deactivated and added to a tally, and the tally is drawn as a label on every GUI pass.
 */
namespace Core.Interactive
{
    using UnityEngine;

    public class CollectStuff : MonoBehaviour
    {
        private const string COLLECTABLE_TAG = "Collectable";
        private int _collectedCnt;
        private void OnGUI()
        {
            GUI.Label(new Rect(0, 50, 150, 50), "Collected:" + _collectedCnt.ToString());
        }

        private void OnTriggerEnter(Collider c)
        {
            if (c.CompareTag(COLLECTABLE_TAG))
            {
                c.gameObject.SetActive(false);
                _collectedCnt++;
            }
        }
    }
}
