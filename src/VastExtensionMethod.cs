/*
 * Extension methods that create Vast values from floats or strings, and pack a Vast into a single
 * int for event logging.
 */
using Evmeno.Vast;

public static class VastExtensionMethod
{
    public static Vast ToVast(this float value,  bool isQuickCalculating = false)
    {
        Vast va = VastSystemManager.Spawn();

        va.SetValue(value, isQuickCalculating);

        return va;
    }
    public static Vast ToVast(this string value)
    {
        return Vast.ToVast(value);
    }
    public static Vast ToVast(this string value, bool isCommaHave)
    {
        return Vast.ToVast(value, isCommaHave);
    }
    public static Vast ToVast(this string value, bool isCommaHave, bool isPointValueHave)
    {
        var va = Vast.ToVast(value, isCommaHave, isPointValueHave);

        return va;
    }
    public static int GetEventLogValue(this Vast value)
    {
        int intvalue = 0;

        int digit = value.CurrentDigit;
        // A CurrentDigit of zero or less leaves the result at 0.
        if(0 < digit)
        {
            int count = digit * 3;

            int val = value.GetValue(-1);

            if(val < 10)
            {
                count -= 2;
            }
            else if(val < 100)
            {
                count -= 1;
            }

            // With a single digit group there is no second value, and the first value is not
            // scaled by 1000 below.
            int val2 = digit == 1 ? 0 : value.GetValue(digit - 1);

            // For digit 2, val 45 and val2 678, count is 6 - 1 = 5, giving 5 * 1000000 + 45 * 1000
            // + 678 = 5045678.
            intvalue = count * 1000000 + val * (digit >= 2 ? 1000 : 1) + val2;
        }


        return intvalue;
    }
}
