using System;

/// <summary>
/// 유저가 보유한 재화 하나의 수량
/// </summary>
[Serializable]
public class UserWealthData
{
    public WealthType wealthType;
    public int quantity;

    public UserWealthData(WealthType _wealthType, int _quantity)
    {
        wealthType = _wealthType;
        quantity = _quantity;
    }
}
