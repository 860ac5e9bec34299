/*
 * Runs the game inside a GameRun scope for each test, passing StartScene in two of them, and
 * checks public state rather than internals: ticket counts and bonus eligibility, which licence
 * callback fires after a short wait, and objects looked up by name.
 */
using System;
using UnityEngine;
using Xunit;

// Hint tickets and the daily bonus, the licence check, the loading overlay and
// the ad rect.
public class ServiceTests
{
	[Fact]
	public void TicketsAreUsedAndTheBonusComesOnceADayUpToTheMaximum()
	{
		using (new GameRun())
		{
			Assert.Equal(HintTicketSetting.defaultOwnNumber, HintTicketManager.CurrentTicketNum());
			Assert.True(HintTicketManager.ShouldShowLoginBonus());
			HintTicketManager.GiveTicketAsLoginBonus();
			Assert.Equal(HintTicketSetting.defaultOwnNumber + 1, HintTicketManager.CurrentTicketNum());
			Assert.False(HintTicketManager.ShouldShowLoginBonus());
			// A second grant on the same day leaves the count unchanged.
			HintTicketManager.GiveTicketAsLoginBonus();
			Assert.Equal(HintTicketSetting.defaultOwnNumber + 1, HintTicketManager.CurrentTicketNum());

			UserData.HintTicketNum = 1;
			HintTicketManager.UseTicket();
			Assert.False(HintTicketManager.HasTickets());
			// Using a ticket with none left keeps the count at 0 rather than going negative.
			HintTicketManager.UseTicket();
			Assert.Equal(0, HintTicketManager.CurrentTicketNum());

			// A receipt time of yesterday would allow the bonus, so the false result must come
			// from holding maxNumberToOwn tickets.
			UserData.LastLoginBonusRecieveTime = TimeUtil.ToUnixTime(DateTime.Now.AddDays(-1));
			UserData.HintTicketNum = HintTicketSetting.maxNumberToOwn;
			Assert.False(HintTicketManager.ShouldShowLoginBonus());
		}
	}

	[Fact]
	public void TheLicenceServerAlwaysRefuses()
	{
		using (var run = new GameRun("StartScene"))
		{
			bool granted = false;
			AlmlError? refused = null;
			AlmlManager.AuthorizeLicense(60, () => granted = true, e => refused = e);
			// The callbacks are checked only after the run advances 0.1 s.
			run.Do("wait 0.1");
			Assert.False(granted);
			Assert.Equal(AlmlError.SYTEM_ERROR, refused);
			// Only the start of the message is compared.
			Assert.StartsWith("auスマートパス会員認証に失敗しました。しばらく", refused.Value.GetMessage());
		}
	}

	[Fact]
	public void LoadingOverlayFadesInAndOutAndTheAdRectTakesItsHeight()
	{
		using (var run = new GameRun("StartScene"))
		{
			LoadingView.Instance.Show();
			run.Do("wait 0.5");
			var group = GameRun.Get<CanvasGroup>("canvasGroup");
			Assert.Equal(1f, group.alpha);
			LoadingView.Instance.Hide();
			run.Do("wait 0.5");
			// After Hide and 0.5 s, no object named canvasGroup remains.
			Assert.False(GameRun.Has("canvasGroup"));
			// Shown again, the spinner turns as fast as the first time: a turn in 2 s.
			LoadingView.Instance.Show();
			Transform spinner = GameRun.Find("spinner").transform;
			float angle = spinner.eulerAngles.z;
			run.Do("wait 0.25");
			// A quarter second of a 2 s turn is 45 degrees. Adding 360 before taking the remainder
			// keeps the difference positive when the angle wraps past 0. The last argument
			// compares to one decimal place.
			Assert.Equal(45f, (spinner.eulerAngles.z - angle + 360f) % 360f, 1);

			CommonView.Instance.SetHeightForAdRect(50f);
			Assert.Equal(50f, GameRun.Get<RectTransform>("rectForAd").sizeDelta.y);
			// The shadow group sits at a y equal to the ad height.
			Assert.Equal(50f, GameRun.Get<RectTransform>("bottomShadowGroup").position.y);
		}
	}
}
