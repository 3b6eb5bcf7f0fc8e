using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's balance, saved as a string under "Balance" like the fan counters.
/// </summary>
public class GameHandler : MonoBehaviour
{
    public static GameHandler instance;

    [SerializeField]
    private Text balanceText;

    public double CurrentBalance { get; private set; }

    private void Awake()
    {
        instance = this;
        SetBalance(double.Parse(PlayerPrefs.GetString("Balance", "0")));
    }

    public void SetBalance(double balance)
    {
        CurrentBalance = balance;
        PlayerPrefs.SetString("Balance", balance.ToString());

        MoneyDetail money = MoneyFormat.GetMoney(balance);
        balanceText.text = "$ " + money.FormattedNumber + "  " + money.Scale;
    }
}
