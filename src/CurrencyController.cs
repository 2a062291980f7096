/// <summary>
/// The shield balance, saved through CPlayerPrefs.
/// </summary>
public class CurrencyController
{
    private const string KEY = "currency_balance";

    public static int GetBalance()
    {
        return CPlayerPrefs.GetInt(KEY);
    }

    public static void CreditBalance(int value)
    {
        CPlayerPrefs.SetInt(KEY, GetBalance() + value);
    }

    /// <summary>
    /// Reads the balance and writes it back lowered, with no floor at zero: a balance of 3 debited
    /// by 5 becomes -2.
    /// </summary>
    public static void DebitBalance(int value)
    {
        CPlayerPrefs.SetInt(KEY, GetBalance() - value);
    }
}
