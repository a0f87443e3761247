/*
 * In the editor, shapes the serialized string as Arabic and shows it in this object's TextMeshPro
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class arabicTest : MonoBehaviour {

// the editable text
	[SerializeField]
	string _TextToConvertShow;
	
	void OnValidate()
	{
		TextMeshProUGUI ArabicTextComp = GetComponent<TextMeshProUGUI>();
		ArabicTextComp.text = ArabicSupport.arabicSupport.ConvertToArabic(_TextToConvertShow, EasyArabic.EasyArabicGlypher.CaseTarget.cArabic);
	}

}
