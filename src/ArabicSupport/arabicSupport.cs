using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;

namespace ArabicSupport {
    public class arabicSupport : MonoBehaviour 
    {

        //the core function
        public static string ConvertToArabic(string input, EasyArabic.EasyArabicGlypher.CaseTarget targetLang)
        {
            // A null input throws here, because ToList does not accept null. An empty input gives
            // an empty result.
            List<char> ConvertIn = input.ToList(); //this the string we want to convert
            List<char> ConvertOut = new List<char>(); //this is where the result will save into
            EasyArabic.EasyArabicGlypher EE = new EasyArabic.EasyArabicGlypher();

            // _LangCase is static, so the chosen target is shared by every glypher and stays set
            // for later calls. Any other target keeps the previous setting.
            switch (targetLang)
            {
                case EasyArabic.EasyArabicGlypher.CaseTarget.cArabic:
                    EasyArabic.EasyArabicGlypher._LangCase = EasyArabic.EasyArabicGlypher.CaseTarget.cArabic;
                    break;
                case EasyArabic.EasyArabicGlypher.CaseTarget.cPersian:
                    EasyArabic.EasyArabicGlypher._LangCase = EasyArabic.EasyArabicGlypher.CaseTarget.cPersian;
                    break;
                case EasyArabic.EasyArabicGlypher.CaseTarget.cLatin:
                    EasyArabic.EasyArabicGlypher._LangCase = EasyArabic.EasyArabicGlypher.CaseTarget.cLatin;
                    break;
            }

            //convert the letters using the glypher function within the plugin
            EE.glypher(ConvertIn, ConvertOut);
            //convert the output buffer into a string
            string outstring = new string(ConvertOut.ToArray());

            //reverse it to have a printable order. Also handle Arabic numbers.
            outstring = ReverseExceptNums(outstring);
            return outstring; //show it back!
        }

        /// <summary>
        /// -------Helper functions
        /// </summary>
        public static string ReverseExceptNums(string _outTextField)
        {
            StringBuilder reverse = new StringBuilder();
            int tempCount = 0;
            int len = _outTextField.Length;
            // Walks from the end, counting non-Arabic characters, and emits each run unchanged
            // once the Arabic character before it is reached. With A and B Arabic, "AB12" gives
            // "12BA".
            while (len > 0)
            {
                len--;
                if (isArabic(_outTextField[len]))
                {
                    if (tempCount > 0)
                    {
                        reverse.Append(_outTextField.Substring(len + 1, tempCount));
                    }
                    tempCount = 0;
                    reverse.Append(_outTextField[len]);
                }
                else
                {
                    tempCount++;
                }
            }
            // A non-Arabic run at the very start of the string is emitted last.
            if (tempCount > 0)
            {
                reverse.Append(_outTextField.Substring(0, tempCount));
            }
            return reverse.ToString();
        }

        // is the input letter an Arabic one!
        public static bool isArabic(char c)
        {
            // Arabic block plus both presentation-form blocks. Arabic-Indic and Persian digits are
            // not counted, so their runs keep their order.
            if ((c >= 0x600 && c <= 0x6FF && !(c >= 0x660 && c <= 0x669) && !(c >= 0x6F0 && c <= 0x6F9)) ||
                (c >= 0xFE70 && c <= 0xFEFE) ||
                (c >= 0xFB50 && c <= 0xFDFF))
            {
                return true;
            }
            return false;
        }
    }
    
}
