/*
 * Button that asks InAppController to restore purchases when pressed. Its own game object
 * deactivates itself in Start.
 */
using Zenject;

namespace Store
{
    public class InAppRestorePurchasesButton : AbstractButton
    {
        [Inject] private readonly InAppController _inAppController = default;

        private void Start()
        {
            gameObject.SetActive(false);
        }

        protected override void ButtonPressed()
        {
            _inAppController.RestorePurchases();
        }
    }
}
