/*
 * Stores a non-negative whole number of any size as base-1,000,000,000 limbs. It supports parsing
 * from decimal text, addition, subtraction clamped at zero, scaling by a float, approximate
 * division, comparison and display text. Each arithmetic operator builds a limb list and passes it
 * to Create, which drops zero high limbs so that comparisons can rank by limb count first.
 * Parsing, carrying and formatting split decimal strings nine digits at a time. Unary minus, and
 * any subtraction that would go below zero, both give zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Combo;

[Serializable]
public class CoinsCurrrency
{
    /// <summary>
    /// Limbs run from least to most significant, each from 0 to 999,999,999. For example,
    /// 3,000,000,005 is stored as [5, 3]. An empty list also reads as zero.
    /// </summary>
    public List<int> values = new List<int>();

    public CoinsCurrrency() { }

    public CoinsCurrrency(int num)
    {
        values.Add(num);
    }

    /// <summary>
    /// Peels nine-digit groups off the right while the leading (at most 18) digits still reach
    /// 1,000,000,000. For example, "12345678901" gives [345678901, 12].
    /// </summary>
    public CoinsCurrrency(string num)
    {
        int sub = num.Length > 18 ? 18 : num.Length;
        while (long.Parse(num.Substring(0, sub)) >= 1000000000)
        {
            values.Add(int.Parse(num.Substring(num.Length - 9, 9)));
            num = num.Substring(0, num.Length - 9);
            sub = num.Length > 18 ? 18 : num.Length;
        }

        values.Add(int.Parse(num));
    }

    /// <summary>
    /// Strips zero limbs from the top of the passed list in place and then adopts that same list,
    /// so the caller should not reuse it. An all-zero input ends up as an empty list.
    /// </summary>
    public CoinsCurrrency Create(List<int> num)
    {
        CoinsCurrrency curr = new CoinsCurrrency();
        for (int i = num.Count - 1; i >= 0; i--)
        {
            if (num[i] != 0)
                break;
            num.RemoveAt(i);
        }
        curr.values = num;
        return curr;
    }

    /// <summary>
    /// Adds limb by limb, with the carry held in np. Two limbs plus a carry stay below the int
    /// limit. For example, 999,999,999 + 2 makes 1,000,000,001: the limb becomes 1, the carry
    /// becomes 1, and the final carry turns into a new top limb, giving [1, 1].
    /// </summary>
    public static CoinsCurrrency operator +(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        List<int> val = new List<int>();
        int range = Mathf.Max(yc1.values.Count, yc2.values.Count);
        int np = 0;
        for (int x = 0; x < range; x++)
        {
            int val1 = x < yc1.values.Count ? yc1.values[x] : 0;
            int val2 = x < yc2.values.Count ? yc2.values[x] : 0;
            long temp = val1 + val2 + np;
            string num = temp.ToString();
            if (long.Parse(num) >= 1000000000)
            {
                while (long.Parse(num) >= 1000000000)
                {
                    val.Add(int.Parse(num.Substring(num.Length - 9, 9)));
                    num = num.Substring(0, num.Length - 9);
                }
                np = int.Parse(num);
            }
            else
            {
                val.Add((int)temp);
                np = 0;
            }
        }

        if (np > 0)
        {
            val.Add(np);
        }

        CoinsCurrrency tempCon = new CoinsCurrrency();
        return tempCon.Create(val);
    }

    public static CoinsCurrrency operator -(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        // Any result that would be zero or negative comes back as a single zero limb.
        if (yc1 <= yc2)
        {
            return new CoinsCurrrency(0);
        }

        List<int> val = new List<int>();
        int range = yc1.values.Count;
        int np = 0;
        bool borrowed = false;
        for (int x = 0; x < range; x++)
        {
            borrowed = false;
            int val1 = x < yc1.values.Count ? yc1.values[x] : 0;
            int val2 = x < yc2.values.Count ? yc2.values[x] : 0;
            // After a borrow, np is -1, so this test becomes val1 < val2 + 1, and a borrow adds
            // 1,000,000,000 to the limb. For example, [0, 1] - [1] borrows at limb 0 to give
            // 999,999,999; limb 1 is then 1 - 0 - 1 = 0 and gets trimmed.
            if (val1 < val2 - np)
            {
                val1 += 1000000000;
                borrowed = true;
            }
            long temp = val1 - val2 + np;
            if (temp < 0)
            {
                Debug.Log("phep tru bi sai ne v1: " + val1 + " | v2: " + val2);
                Debug.Log("yc1: " + yc1.GetText() + "yc2: " + yc2.GetText());
            }
            val.Add((int)temp);
            np = borrowed ? -1 : 0;
        }
        
        CoinsCurrrency tempCon = new CoinsCurrrency();
        return tempCon.Create(val);
    }

    public static CoinsCurrrency operator -(CoinsCurrrency yc1)
    {
        return new CoinsCurrrency(0);
    }

    /// <summary>
    /// Scales each limb from the bottom up. A product's fraction is multiplied by 1,000,000,000 and
    /// added to the limb below, and one is carried back up if that limb overflows. For example,
    /// [500000000, 1] * 1.5: limb 0 becomes 750,000,000; limb 1 is 1.5, whose 0.5 adds 500,000,000
    /// to make 1,250,000,000, stored as 250,000,000 with 2 kept, giving 2,250,000,000.
    /// </summary>
    public static CoinsCurrrency operator *(CoinsCurrrency yc1, float yc2)
    {
		List<int> val = new List<int>();
        int np = 0;
        float nextRound = 0;
        foreach (int num in yc1.values)
        {
            double tempD = (num * yc2) + np;
            long temp = 0;
            if (val.Count == 0)
            {
                // Only the lowest limb is treated here. If its product is under 100 it is rounded
                // up, so 3 * 0.5 gives 2; larger products are truncated.
                if (tempD < 100)
                {
                    temp = Mathf.CeilToInt((float)tempD);
                }
                else temp = (long)(tempD);
            }
            else
            {
                nextRound = (float)(tempD - (long)tempD);
                nextRound *= 1000000000;
                if (nextRound > 0)
                {
                    val[val.Count - 1] += (int)nextRound;
                    string s = val[val.Count - 1].ToString();
                    if (long.Parse(s) >= 1000000000)
                    {
                        val[val.Count - 1] = int.Parse(s.Substring(s.Length - 9, 9));
                        tempD += 1;
                    }
                }
                temp = (long)(tempD);
            }
            string n = temp.ToString();
            if (long.Parse(n) >= 1000000000)
            {
                while (long.Parse(n) >= 1000000000)
                {
                    val.Add(int.Parse(n.Substring(n.Length - 9, 9)));
                    n = n.Substring(0, n.Length - 9);
                }
                np = int.Parse(n);
            }
            else
            {
                val.Add((int)temp);
                np = 0;
            }
        }

        if (np > 0)
        {
            val.Add(np);
        }

        CoinsCurrrency tempCon = new CoinsCurrrency();
        return tempCon.Create(val);
    }

    /// <summary>
    /// Returns a float ratio rather than a CoinsCurrrency. When the limb counts are equal, only the
    /// top limbs are divided, so [0, 3] / [999999999, 1] gives 3. When the counts differ, a smaller
    /// dividend gives 0.
    /// </summary>
    public static float operator /(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        int sub = Mathf.Abs(yc1.values.Count - yc2.values.Count);
        if (sub < 1)
        {
            return (float)yc1.GetBigestVal() / (float)yc2.GetBigestVal();
        }
		else
        {
			if(yc1 < yc2)
			{
				return 0;
			}
			else if(yc1 > yc2)
			{
				// Worked in double: a float factor of 1/yc2 loses the fractions below the next limb.
				return (float)(double.Parse(yc1.GetText()) / double.Parse(yc2.GetText()));
			}
        }
		
        return (float)yc1.GetBigestVal() / (float)yc2.GetBigestVal();
    }

    /// <summary>
    /// All four comparisons rank first by limb count and then from the top limb down. This holds
    /// only while neither side has zero high limbs. For example, new CoinsCurrrency(0) ranks above
    /// an empty list.
    /// </summary>
    public static bool operator >(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        if (yc1.values.Count > yc2.values.Count)
        {
            return true;
        }
        else if (yc1.values.Count == yc2.values.Count)
        {
            for (int x = yc1.values.Count - 1; x >= 0; x--)
            {
                if (yc1.values[x] < yc2.values[x])
                {
                    return false;
                }
                else if (yc1.values[x] > yc2.values[x])
                {
                    return true;
                }
            }
            return false;
        }

        return false;
    }

    public static bool operator <(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        if (yc1.values.Count < yc2.values.Count)
        {
            return true;
        }
        else if (yc1.values.Count == yc2.values.Count)
        {
            for (int x = yc1.values.Count - 1; x >= 0; x--)
            {
                if (yc1.values[x] < yc2.values[x])
                {
                    return true;
                }
                else if (yc1.values[x] > yc2.values[x])
                {
                    return false;
                }
            }
            return false;
        }

        return false;
    }

    public static bool operator >=(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        if (yc1.values.Count > yc2.values.Count)
        {
            return true;
        }
        else if (yc1.values.Count == yc2.values.Count)
        {
            for (int x = yc1.values.Count - 1; x >= 0; x--)
            {
                if (yc1.values[x] < yc2.values[x])
                {
                    return false;
                }
                else if (yc1.values[x] > yc2.values[x])
                {
                    return true;
                }
            }
            return true;
        }

        return false;
    }

    public static bool operator <=(CoinsCurrrency yc1, CoinsCurrrency yc2)
    {
        if (yc1.values.Count < yc2.values.Count)
        {
            return true;
        }
        else if (yc1.values.Count == yc2.values.Count)
        {
            for (int x = yc1.values.Count - 1; x >= 0; x--)
            {
                if (yc1.values[x] < yc2.values[x])
                {
                    return true;
                }
                else if (yc1.values[x] > yc2.values[x])
                {
                    return false;
                }
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parses at most the first 18 digits of the text. A 20-digit amount therefore returns only its
    /// leading 18 digits, which is about a hundredth of its value.
    /// </summary>
    public long ConvertToLong()
    {
        string s = GetText();
        int subCount = s.Length > 18 ? 18 : s.Length;
        return long.Parse(s.Substring(0, subCount));
    }

    /// <summary>
    /// Writes the top limb as it is and pads every lower limb to nine digits. For example, [5, 12]
    /// becomes "12000000005", and an empty list gives "0".
    /// </summary>
    public string GetText()
    {
        string s = string.Empty;
        for (int x = values.Count - 1; x >= 0; x--)
        {
            if (values[x].ToString().Length < 10 && x < values.Count - 1)
            {
                string val = values[x].ToString();
                while (val.Length < 9)
                {
                    val = "0" + val;
                }
                s += val;
            }
            else s += values[x];
        }

        if (s.Length == 0)
        {
            s = "0";
        }

        return s;
    }

    public int GetBigestVal()
    {
        if (values.Count == 0)
        {
            return 0;
        }

        return values[values.Count - 1];
    }

    /// <summary>
    /// Removes three digits at a time while the leading part is at least 1000, counting the groups
    /// in eIndex to choose the suffix. The removed digits collect in temp, which starts as "0". For
    /// example, with 1,234,567 the string s ends as "1", temp is "2345670" and eIndex is 2, so 234
    /// becomes the fraction 0.234.
    /// </summary>
    public string GetFormatted()
    {
        string[] end = new string[] { string.Empty, "K", "M", "B", "T", "AA", "BB", "CC", "DD", "EE", "FF","GG", "HH", "II", "JJ", "KK","LL", "MM", "NN", "OO", "PP","QQ", "RR", "SS", "TT", "UU","VV", "WW", "XX", "YY", "ZZ" };

        string s = GetText();
        string result = string.Empty;
        string temp = "0";
        int eIndex = 0;
        int subCount = s.Length > 18 ? 18 : s.Length;
        while (long.Parse(s.Substring(0, subCount)) >= 1000)
        {
            temp = s.Substring(s.Length - 3, 3) + temp;
            s = s.Substring(0, s.Length - 3);
            subCount = s.Length > 18 ? 18 : s.Length;
            eIndex++;
        }
        int idex = int.Parse(s);
        int sCount = temp.Length > 3 ? 3 : temp.Length;
        float tsub = int.Parse(temp.Substring(0, sCount));
        tsub /= 1000f;
        // When there is no fraction, only the whole part and suffix are returned: 2,000,000 gives
        // "2M" and 999 gives "999".
        if (tsub == 0f)
        {
            return idex + end[eIndex];
        }

        if (idex < 10)
        {
            // Integer division keeps two decimals without rounding. For example, 0.234 gives 234 /
            // 10 = 23, so the result is "1.23M". A fraction of 0.05 gives 5, which is written as
            // ".05".
            tsub = Mathf.RoundToInt(tsub * 1000) / 10;
            if (tsub < 10)
            {
                result = idex + ".0" + tsub;
            }
            else
            {
                result = idex + "." + tsub;
            }
        }
        else if (idex < 100 && idex >= 10)
        {
            // A two-digit whole part keeps one decimal: 12,345 gives 345 / 100 = 3, so the result
            // is "12.3K".
            tsub = Mathf.RoundToInt(tsub * 1000) / 100;
            result = idex + "." + tsub;
        }
        else
        {
            // A three-digit whole part drops the fraction: 123,456 gives "123K".
            return idex + end[eIndex];
        }
        return result + end[eIndex];
    }
	
	/// <summary>
	/// Maps x linearly from the range A..B onto C..D, using the float ratio from operator /.
	/// Because subtraction never goes negative, any x at or below A maps to C.
	/// </summary>
	public static float Remap (CoinsCurrrency x, CoinsCurrrency A, CoinsCurrrency B, float C, float D) {
		return C + (x-A) / (B-A) * (D-C);
   }
}
