/*
 * Localized label that shows the connecting-to-store message with the store name inserted into the
 * text's {0} slot.
 */
using SmartLocalization;
using TMPro;

namespace Store
{
    public class InAppConnectionToStoreLabel : LocalizationLabel
    {
        private string StoreName
        {
            get
            {
                return "Google Play";
            }
        }

        protected override void SetLabel(string languageCode)
        {
            string txt = LanguageManager.Instance.GetTextValue("Store.ConnectionToStore");

            // For Arabic, the text is shaped with ArabicFixer and reversed, and the labels are set
            // to right-to-left. After that transform the slot appears as ",0{}", so it is swapped
            // back to "{0}," before the reversed store name is inserted.
            if (languageCode == "ar")
            {
                _labels.ForEach(a => a.isRightToLeftText = true);
                txt = ReverseText(ArabicSupport.ArabicFixer.Fix(txt, false, false));
                _labels.ForEach(a => a.text = string.Format(txt.Replace(",0{}", "{0},"), ReverseText(StoreName)));
            }
            else
            {
                _labels.ForEach(a => a.isRightToLeftText = false);
                _labels.ForEach(a => a.text = string.Format(txt, StoreName));
            }
        }
    }
}
