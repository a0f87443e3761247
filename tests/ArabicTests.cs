using ArabicSupport;
using Xunit;
using static EasyArabic.EasyArabicGlypher;

public class ArabicTests : Play
{
    static string Codes(string s) { return string.Join(" ", System.Linq.Enumerable.Select(s, c => ((int)c).ToString("X4"))); }

    [Fact]
    public void WordsTakeTheirPresentationFormsInDisplayOrder()
    {
        // kaf initial, teh medial, alef final, beh isolated (after a letter that does not join on), reversed for display
        Assert.Equal("FE8F FE8E FE98 FEDB", Codes(arabicSupport.ConvertToArabic("كتاب", CaseTarget.cArabic)));
        Assert.Equal("FEE2 FEB8 FB7C", Codes(arabicSupport.ConvertToArabic("چشم", CaseTarget.cPersian)));
        // lam-alef ligature isolated at the start, then ain initial, beh final
        Assert.Equal("FE90 FECB FEFB", Codes(arabicSupport.ConvertToArabic("لاعب", CaseTarget.cArabic)));
        Assert.Equal("", arabicSupport.ConvertToArabic("", CaseTarget.cArabic));
        Assert.Equal("FEAA FEE4 FEA4 FEE3", Codes(arabicSupport.ConvertToArabic("محمد", CaseTarget.cArabic)));
        // one glypher shapes each text it is given from its first letter
        var glypher = new EasyArabic.EasyArabicGlypher();
        foreach (var word in new[] { "كتاب", "محمد" })
        {
            var shaped = new System.Collections.Generic.List<char>();
            glypher.glypher(new System.Collections.Generic.List<char>(word), shaped);
            Assert.Equal(arabicSupport.ConvertToArabic(word, CaseTarget.cArabic), arabicSupport.ReverseExceptNums(new string(shaped.ToArray())));
        }
    }

    [Fact]
    public void LamWithoutAlefIsShapedAndTheLetterAfterLamAlefStartsAfresh()
    {
        // lam medial / initial / final like any letter, with no NUL at the end
        Assert.Equal("FE90 FEE0 FEDB", Codes(arabicSupport.ConvertToArabic("كلب", CaseTarget.cArabic)));
        Assert.Equal("FEEA FEDF FE8D FB8A", Codes(arabicSupport.ConvertToArabic("ژاله", CaseTarget.cPersian)));
        Assert.Equal("FEDE FB94", Codes(arabicSupport.ConvertToArabic("گل", CaseTarget.cPersian)));
        Assert.Equal("FEDE FEE3 FEF7 FE8D", Codes(arabicSupport.ConvertToArabic("الأمل", CaseTarget.cArabic)));
        // lam-alef final after seen / feh, then meem / hah isolated
        Assert.Equal("FEE1 FEFC FEB3", Codes(arabicSupport.ConvertToArabic("سلام", CaseTarget.cArabic)));
        Assert.Equal("FEA1 FEFC FED3", Codes(arabicSupport.ConvertToArabic("فلاح", CaseTarget.cArabic)));
        // a word ending in lam-alef ends there, with no NUL
        Assert.Equal("FEFB", Codes(arabicSupport.ConvertToArabic("لا", CaseTarget.cArabic)));
        Assert.Equal("FEFC FEB3", Codes(arabicSupport.ConvertToArabic("سلا", CaseTarget.cArabic)));
        // a lam-alef that begins a word after a space is isolated, not joined to the space
        Assert.Equal("FE90 FECB FEFB 0020 FE90 FEE0 FEDB", Codes(arabicSupport.ConvertToArabic("كلب لاعب", CaseTarget.cArabic)));
        Assert.Equal("FEFB 0020 FEFB", Codes(arabicSupport.ConvertToArabic("لا لا", CaseTarget.cArabic)));
        Assert.Equal("FE90 FECB FEFB 0020 FEDE FEC0 FED3 FE83", Codes(arabicSupport.ConvertToArabic("أفضل لاعب", CaseTarget.cArabic)));
        Assert.Equal("FEE2 FEDC FEF4 FEE0 FECB 0020 FEE1 FEFC FEB3", Codes(arabicSupport.ConvertToArabic("سلام عليكم", CaseTarget.cArabic)));
    }

    [Fact]
    public void TheSceneLabelShowsItsTextShaped()
    {
        var label = (TMPro.TextMeshProUGUI)SceneBuilder.Build().Find(typeof(TMPro.TextMeshProUGUI));
        Assert.Equal("FE90 FECB FEFB", Codes(label.text));
    }

    [Fact]
    public void DigitRunsKeepTheirOrder()
    {
        Assert.Equal(" 2026\uFE8F\uFE8E\uFE98\uFEDB", arabicSupport.ConvertToArabic("كتاب 2026", CaseTarget.cArabic));
        Assert.Equal("١٢٣", arabicSupport.ConvertToArabic("١٢٣", CaseTarget.cArabic));
        Assert.Equal("۱۴۰۳", arabicSupport.ConvertToArabic("۱۴۰۳", CaseTarget.cPersian));
    }

    [Fact]
    public void PersianTableShapesPersianLetters()
    {
        // peh initial, dal final, reh isolated; Farsi yeh initial, keheh final
        Assert.Equal("FEAD FEAA FB58", Codes(arabicSupport.ConvertToArabic("پدر", CaseTarget.cPersian)));
        Assert.Equal("FB8F FBFE", Codes(arabicSupport.ConvertToArabic("یک", CaseTarget.cPersian)));
    }
}
