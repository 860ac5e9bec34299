using System;

/// <summary>
/// Hint tickets kept in UserData: one login bonus per calendar day, and never more than
/// HintTicketSetting.maxNumberToOwn.
/// </summary>
public static class HintTicketManager
{
    public static int CurrentTicketNum()
    {
        return UserData.HintTicketNum;
    }

    public static bool HasTickets()
    {
        return CurrentTicketNum() > 0;
    }

    public static void UseTicket()
    {
        if (HasTickets())
        {
            UserData.HintTicketNum = CurrentTicketNum() - 1;
        }
    }

    /// <summary>
    /// No bonus is offered to a player already holding the maximum.
    /// </summary>
    public static bool ShouldShowLoginBonus()
    {
        var lastRecieveDate = TimeUtil.ToDateTime(UserData.LastLoginBonusRecieveTime).Date;
        return lastRecieveDate < DateTime.Now.Date && CurrentTicketNum() < HintTicketSetting.maxNumberToOwn;
    }

    public static void GiveTicketAsLoginBonus()
    {
        if (!ShouldShowLoginBonus())
        {
            return;
        }
        UserData.HintTicketNum = Math.Min(CurrentTicketNum() + HintTicketSetting.numToDistributeAsLoginBonus, HintTicketSetting.maxNumberToOwn);
        UserData.LastLoginBonusRecieveTime = TimeUtil.ToUnixTime(DateTime.Now);
    }
}
