/*
 * Turns a list of Arabic-script characters into presentation-form glyphs. glypher walks the text
 * with a small join state machine and picks an isolated, initial, medial or final case for each
 * letter from its neighbours. mapGlyphs then looks that case up in an arChart table chosen by the
 * static _LangCase. The walk keeps its position, look-ahead character and states in instance
 * fields, and NextChar_Isolated reads the look-ahead left by the last walk.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using arabicChars;
namespace EasyArabic
{
public class EasyArabicGlypher
{
  /// <summary>
  /// Glyph tables whose rows are keyed by the base character in column 0.
  /// </summary>
  private arChart charsObj = new arabicChars.arChart();

  private char nextCharacter;
  private int   nextCharIndex;
  private int   currentPosition;

  private STATE CurrentState;
  private STATE NextCharacterState;
  /// <summary>
  /// Keeps its value between iterations, so a lam-alef ligature reuses the case chosen for the
  /// letter before it.
  /// </summary>
  private CASE  CharacterCase;

  /// <summary>
  /// The numeric value of each member is the table column mapGlyphs reads; ccFinal is 2, so a final
  /// letter comes from column 2.
  /// </summary>
  private enum CASE       { ccUnicode, ccIsolated, ccFinal, ccInitial, ccMedial }
  private enum STATE      { sIsolated, sInitial, sFinal, sMedial }
  public enum CaseTarget { cLatin, cArabic, cPersian }
  public enum NumCase    { cLatin, cArabic, cPersian }

  /// <summary>
  /// Static, so changing it changes the table used by every instance.
  /// </summary>
  public static CaseTarget _LangCase = CaseTarget.cLatin;

  public EasyArabicGlypher ()
  {
  }

  /// <summary>
  /// Adds one glyph per output letter to _CorrectCharsList, and also appends zero characters and a
  /// closing space to _Chars itself.
  /// </summary>
  public void glypher(   List<char> _Chars, List<char> _CorrectCharsList   )
  {

    currentPosition     = 0;
    CharacterCase       = CASE.ccUnicode;
    CurrentState        = STATE.sInitial;
    NextCharacterState  = STATE.sInitial;

    const uint    lamChar  = 0x0644;
    const uint   spaceCharUni = 0x20;
    bool         hasLamAlef   = false;

    char[] harakat =
      { Convert.ToChar( 1611 ), Convert.ToChar( 1612 ), Convert.ToChar( 1613 ), Convert.ToChar( 1614 ) , Convert.ToChar( 1615 ), Convert.ToChar( 1616 ), Convert.ToChar( 1617 ), Convert.ToChar( 1618 )  };


    // Every pass appends a zero to _Chars, so the walk ends through the break on sFinal, not
    // through this bound.
    while (currentPosition < _Chars.Count)
    {
      try
      {
        char CurrentCharacter = _Chars [currentPosition];
        nextCharIndex = currentPosition + 1;
        // At the last character this index is past the end and throws; the catch appends a zero
        // and the loop retries the same position. For a two-letter text, position 1 first fails on
        // index 2, then reads the added zero as its look-ahead.
        nextCharacter = _Chars [nextCharIndex];

        // Lam followed by an alef form becomes one lam-alef ligature and the alef is skipped.
        // The ligature takes the case chosen for the letter before it (the glyph table's ligature rows
        // are laid out for that); any other lam is shaped below like every letter.
        if (CurrentCharacter == Convert.ToChar (lamChar) && "\u0622\u0623\u0625\u0627".IndexOf (nextCharacter) >= 0) {
          if (nextCharacter.Equals (Convert.ToChar (1570))) {
            CurrentCharacter = Convert.ToChar (65269);
            currentPosition++;
            hasLamAlef = true;
          } else if (nextCharacter.Equals (Convert.ToChar (1571))) {
            CurrentCharacter = Convert.ToChar (65271);
            currentPosition++;
            hasLamAlef = true;
          } else if (nextCharacter.Equals (Convert.ToChar (1573))) {
            CurrentCharacter = Convert.ToChar (65273);
            currentPosition++;
            hasLamAlef = true;
          } else if (nextCharacter.Equals (Convert.ToChar (1575))) {
            CurrentCharacter = Convert.ToChar (65275);
            currentPosition++;
            hasLamAlef = true;
          }
          // An alef at the end of the text ends it, as the other branches do.
          if (currentPosition + 1 == _Chars.Count || _Chars [currentPosition + 1] == 0) {
            CurrentState = STATE.sFinal;
          }
        } else {
          switch (CurrentState) {
          case STATE.sInitial:

            // A zero look-ahead marks the end of text; sFinal stops the walk once this letter is
            // added.
            if (currentPosition + 1 == _Chars.Count || nextCharacter == 0) {
              CharacterCase = CASE.ccIsolated;
              CurrentState = STATE.sFinal;
            } else if (_Chars [nextCharIndex] == Convert.ToChar (spaceCharUni)) {
              CharacterCase = CASE.ccIsolated;
              NextCharacterState = STATE.sInitial;
            } else if (If_Isolated (CurrentCharacter) || charsObj.isolated_Isolated.Contains (nextCharacter)) {
              CharacterCase = CASE.ccIsolated;
              NextCharacterState = STATE.sInitial;
            } else if (CurrentCharacter == ' ') {
              CharacterCase = CASE.ccIsolated;
              NextCharacterState = STATE.sInitial;
                }
                // charcter is harakat
                else if (harakat.Contains (CurrentCharacter ))
                {
                    CharacterCase = CASE.ccInitial;
                    NextCharacterState = STATE.sInitial;

                }
                // regular charcter

                else if (    charsObj.canConnect_Isolated.Contains	  ( nextCharacter   )     )
                {
                    CharacterCase = CASE.ccInitial;
                    NextCharacterState = STATE.sMedial;
                }
              else {
                CharacterCase = CASE.ccInitial;
                NextCharacterState = STATE.sMedial;
              }

              if (hasLamAlef) {
                NextCharacterState = STATE.sInitial;
              }
              break;

          // The letter is already joined from the right. It closes the join as final at text end,
          // before a space, or next to a non-joining letter; otherwise it stays medial.
          case STATE.sMedial:

            if (currentPosition + 1 == _Chars.Count || nextCharacter == 0) {
              CharacterCase = CASE.ccFinal;
              CurrentState = STATE.sFinal;
            } else if (_Chars [nextCharIndex] == Convert.ToChar (spaceCharUni)) {
              CharacterCase = CASE.ccFinal;
              NextCharacterState = STATE.sInitial;
            } else if (If_Isolated (CurrentCharacter) || charsObj.isolated_Isolated.Contains (nextCharacter)) {
              CharacterCase = CASE.ccFinal;
              NextCharacterState = STATE.sInitial;
            } else {
              CharacterCase = CASE.ccMedial;
              NextCharacterState = STATE.sMedial;
            }

            if (hasLamAlef) {
              NextCharacterState = STATE.sInitial;
            }
            break;

          // sFinal never reaches this switch during a walk, because the loop breaks as soon as
          // that state is set.
          default:
            break;
          }
        }
        // A lam-alef never joins the next letter, which starts a new join.
        if (hasLamAlef) {
          NextCharacterState = STATE.sInitial;
        }
        hasLamAlef = false;
        _CorrectCharsList.Add (mapGlyphs (CurrentCharacter, CharacterCase));
        currentPosition++;
        // Padding keeps a zero after the text for the next look-ahead read.
        _Chars.Add ((char)0);

        if (CurrentState == STATE.sFinal) {
          // The walk leaves a trailing space on the input list after the last letter.
          _Chars.Add (Convert.ToChar (spaceCharUni));
          break;
        } else {
          CurrentState = NextCharacterState;
        }
      } catch (ArgumentOutOfRangeException) {
        _Chars.Add ((char)0);
      }
    }
  }

  /// <summary>
  /// Returns the character unchanged when no row matches, including when the scan raises
  /// IndexOutOfRangeException.
  /// </summary>
  private char mapGlyphs(  char unicodeCharacter , CASE currCharCase )
  {
    try{
      switch ( _LangCase )     {
      // Only cPersian uses the Persian table; cArabic and cLatin both fall through to the Arabic
      // table.
      case CaseTarget.cPersian:     for (int i = 0; i < charsObj.persianChars.Length; i++)
        {
          if (Convert.ToChar(charsObj.persianChars[i,0]) == unicodeCharacter )
          {
            return Convert.ToChar(charsObj.persianChars[i,((int)currCharCase)]);
          }
        }
        break;

      case CaseTarget.cArabic:
      default :  for (int i = 0; i < charsObj.arabicChars.Length; i++)
        {
          if (Convert.ToChar(charsObj.arabicChars[i,0]) == unicodeCharacter )
          {
            return Convert.ToChar(charsObj.arabicChars[i,((int)currCharCase)]);
          }
        }
        break;
      }
    }catch(IndexOutOfRangeException){
      return unicodeCharacter;
    }
    return unicodeCharacter;
  }

  /// <summary>
  /// Finds the row whose column 0 holds the Latin digit and returns the column given by the
  /// CaseTarget value. cLatin reads column 0 and so returns the same digit. This method has no
  /// catch of its own.
  /// </summary>
  private char mapNums(  char latinNum , CaseTarget _numCase )
  {
    for (int i = 0; i < charsObj.Latin_Nums.Length; i++)
    {
      if (Convert.ToChar(charsObj.Latin_Nums[i,0]) == latinNum )
      {
        return latinNum = Convert.ToChar(charsObj.Latin_Nums[i,((int)_numCase)]);
      }
    }
    return latinNum;
  }

  /// <summary>
  /// This function takes a character from the string and evaluates its
  /// next character if is isolated or not
  /// </summary>
  private bool NextChar_Isolated()
  {
    // if the NEXT character is isolated
    for (int i = 0; i < charsObj.isolatedChars.Length; i++)
    {
      // Reads the field set during the last glypher walk, not a parameter.
      if (nextCharacter == Convert.ToChar (charsObj.isolatedChars [i]))
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// This function check if the passed character is isolated or not
  /// Returns true is character is isolated
  /// Otherwise it returns false
  /// </summary>
  private bool If_Isolated( char isolatedChar )
  {
    for (int i = 0; i < charsObj.isolatedChars.Length; i++)
    {
      if (charsObj.isolatedChars [i] == isolatedChar)
      {
        return true;
      }
    }
    return false;
  }
}
}
