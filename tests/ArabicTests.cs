using ArabicSupport;
using Xunit;
using static EasyArabic.EasyArabicGlypher;

public class ArabicTests
{
    static string Codes(string s) { return string.Join(" ", System.Linq.Enumerable.Select(s, c => ((int)c).ToString("X4"))); }

    [Fact]
    public void WordsTakeTheirPresentationFormsInDisplayOrder()
    {
        // kaf initial, teh medial, alef final, beh isolated (after a letter that does not join on), reversed for display
        Assert.Equal("FE8F FE8E FE98 FEDB", Codes(arabicSupport.ConvertToArabic("كتاب", CaseTarget.cArabic)));
        // lam-alef ligature isolated at the start, then ain initial, beh final
        Assert.Equal("FE90 FECB FEFB", Codes(arabicSupport.ConvertToArabic("لاعب", CaseTarget.cArabic)));
        Assert.Equal("", arabicSupport.ConvertToArabic("", CaseTarget.cArabic));
    }

    [Fact]
    public void DigitRunsKeepTheirOrder()
    {
        Assert.Equal(" 2026\uFE8F\uFE8E\uFE98\uFEDB", arabicSupport.ConvertToArabic("كتاب 2026", CaseTarget.cArabic));
    }

    [Fact]
    public void PersianTableShapesPersianLetters()
    {
        // peh initial, dal final, reh isolated; Farsi yeh initial, keheh final
        Assert.Equal("FEAD FEAA FB58", Codes(arabicSupport.ConvertToArabic("پدر", CaseTarget.cPersian)));
        Assert.Equal("FB8F FBFE", Codes(arabicSupport.ConvertToArabic("یک", CaseTarget.cPersian)));
    }
}
