/*
 * A plain class that drives the top bar of money, tickets and energy under a given node. BuildBind
 * must run first: it finds the child widgets, wires the buttons and subscribes to the value-change
 * events, and binds only the energy widgets when isOnlyShowEnergy is set. Show fills the values,
 * starts a once-per-second energy countdown coroutine and hooks Update to the timer, where the
 * shown money steps toward the latest total. Hide stops both. The buttons open the mission or
 * recharge dialogs, or play a rewarded video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Sound;

/// <summary>
/// 顶部信息
/// </summary>
public class TopPartItem
{
	/// <summary>
	/// The _btn daily task.
	/// </summary>
	MultiImageButton _btnDailyTask;

	/// <summary>
	/// The _btn get money.
	/// </summary>
	MultiImageButton _btnGetMoney;

	/// <summary>
	/// The _btn get ticket.
	/// </summary>
	MultiImageButton _btnGetTicket;

	/// <summary>
	/// The _btn get energy.
	/// </summary>
	MultiImageButton _btnGetEnergy;
	
	/// <summary>
	/// The _btn watch ad.
	/// </summary>
	MultiImageButton _btnWatchAd;

	/// <summary>
	/// The _txt energy value.
	/// </summary>
	Text _txtEnergyValue;

	/// <summary>
	/// The _txt energy time.
	/// </summary>
	Text _txtEnergyTime;

	/// <summary>
	/// The _txt money value.
	/// </summary>
	Text _txtMoneyValue;

	/// <summary>
	/// The _txt ticket value.
	/// </summary>
	Text _txtTicketValue;

	/// <summary>
	/// The text _txt free.
	/// </summary>
	Text _txtFree;

	/// <summary>
	/// The text _txt card.
	/// </summary>
	Text _txtCard;
	
	public System.Action OnMoneyChangeHandle;

	/// <summary>
	/// When true, the money, ticket and button fields stay unassigned. Show skips them, and their
	/// change events are never subscribed.
	/// </summary>
	bool _isOnlyShowEnergy;

	/// <summary>
	/// Kept so Hide can stop the countdown. It is set to null once stopped.
	/// </summary>
	Coroutine _recoverEnergyCoroutine;

	/// <summary>
	/// Builds the bind.
	/// </summary>
	/// <param name="node">Node.</param>
	public void BuildBind(Transform node, bool isOnlyShowEnergy = false)
	{
		_isOnlyShowEnergy = isOnlyShowEnergy;

		_txtEnergyValue = node.Find("TopPart/InfoEnergy/TimeAndValue/TxtValue").GetComponent<Text>();
		_txtEnergyTime = node.Find("TopPart/InfoEnergy/TimeAndValue/TxtTime").GetComponent<Text>(); 
		SaveDataManager.Instance.OnEnergyValueChangeEvent += EnergyChange;

		// Energy-only bars return here, after the energy event subscription and before any money
		// or ticket binding.
		if (isOnlyShowEnergy) return;

		_txtMoneyValue = node.Find("TopPart/InfoMoney/TxtValue").GetComponent<Text>();
		_txtTicketValue = node.Find("TopPart/InfoTicket/TxtValue").GetComponent<Text>();
	
		_btnDailyTask = node.Find("TopPart/BtnMission").GetComponent<MultiImageButton>();
		_btnGetMoney = node.Find("TopPart/InfoMoney/BtnGet").GetComponent<MultiImageButton>();
		_btnGetTicket = node.Find("TopPart/InfoTicket/BtnGet").GetComponent<MultiImageButton>();
		_btnWatchAd = node.Find("TopPart/BtnVideo").GetComponent<MultiImageButton>();
		_btnGetEnergy = node.Find("TopPart/InfoEnergy/BtnGet").GetComponent<MultiImageButton>();
		
		_txtFree = node.Find("TopPart/BtnVideo/Txt1").GetComponent<Text>();
		_txtCard = node.Find("TopPart/BtnVideo/Txt2").GetComponent<Text>();
		
		_btnDailyTask.onClick.AddListener(() => { OnBtnClick(_btnDailyTask); });
		_btnGetMoney.onClick.AddListener(() => { OnBtnClick(_btnGetMoney); });
		_btnGetTicket.onClick.AddListener(() => { OnBtnClick(_btnGetTicket); });
		_btnWatchAd.onClick.AddListener(() => { OnBtnClick(_btnWatchAd); });
		_btnGetEnergy.onClick.AddListener(() => { OnBtnClick(_btnGetEnergy); });
		
		PlayerPrefsTools.OnMoneyChangeEvent += MoneyChange;
		PlayerPrefsTools.OnTicketChangeEvent += TicketChange;
	}
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		if (!_isOnlyShowEnergy)
		{
			_txtFree.text = LanguageManager.Instance.GetValue(1006012);
			_txtCard.text = LanguageManager.Instance.GetValue(1006014);
			
			MoneyShow();
			TicketChange();
			
			// The video button shows only while a video is available and the free count is below
			// 4.
			if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_FREEMONEYTICKET) && GameConfig.Times_FreeMoneyAndTicket < 4)
			{
				_btnWatchAd.gameObject.SetActive(true);
				AlneNorAdManager.Instance.OnEvent("a6fafr", true);
			}
			else
			{
				_btnWatchAd.gameObject.SetActive(false);
			}
		}

		if (!SaveDataManager.Instance.IsEnergyFull)
		{
			_txtEnergyTime.gameObject.SetActive(true);
		}

		SaveDataManager.Instance.CheckEnergyRecovery();
		EnergyChange();
		// The countdown coroutine ends by itself once no recovery is pending, and only the next
		// Show starts it again.
		_recoverEnergyCoroutine = TimerManager.Instance.StartCoroutine(ChangeRecoverEnergyTime());
		TimerManager.Instance.UpdateEvent += Update;
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		if (_recoverEnergyCoroutine != null)
		{
			TimerManager.Instance.StopCoroutine(_recoverEnergyCoroutine);
			_recoverEnergyCoroutine = null;
		}
		TimerManager.Instance.UpdateEvent -= Update;
	}
	
	/// <summary>
	/// 钱显示
	/// </summary>
	void MoneyShow()
	{
		// The displayed and target money are set equal, so Update does not animate the first draw.
		_moneyShowValue = PlayerPrefsTools.Money;
		_txtMoneyValue.text = _moneyShowValue.ToString();
		_totalMoney = _moneyShowValue;
	}
	
	/// <summary>
	/// 货币变化 回调
	/// </summary>
	void MoneyChange()
	{
		// Only the target changes here. Update steps the displayed number toward it over later
		// frames.
		_totalMoney = PlayerPrefsTools.Money;
		if (OnMoneyChangeHandle!=null)
		{
			OnMoneyChangeHandle();
		}
	}

	/// <summary>
	/// Ticket changes. 回调
	/// </summary>
	void TicketChange()
	{
		_txtTicketValue.text = PlayerPrefsTools.Ticket.ToString();
	}

	/// <summary>
	/// Energy changes.
	/// </summary>
	void EnergyChange()
	{
		// The denominator is fixed at 10 in the text, not read from save data.
		_txtEnergyValue.text = SaveDataManager.Instance.Energy + "/" + 10;
	}

	/// <summary>
	/// Raises the button click event.
	/// </summary>
	/// <param name="btn">Button.</param>
	void OnBtnClick(Button btn)
	{
		if (btn == _btnDailyTask)
		{
			BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
			UIDialog<MissionWindowDialog>.Instance.Show(true);
		}
		else if (btn == _btnGetMoney)
		{
			BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
			UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.MoneyDefault);
		}
		else if (btn == _btnGetEnergy)
		{
			BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
			UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.EnergyDefault);
		}
		else if (btn == _btnGetTicket)
		{
			BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
			UIDialog<RechargeWindowDialog>.Instance.Show(RechargeWindowDialog.ShowType.TicketDefault);
		}
		else if (btn == _btnWatchAd)
		{
			BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.UI_Next, 0f);
			// A completed video grants 5 tickets and records one ad view. The button hides once
			// the count reaches the same limit of 4 that Show checks.
			AlneNorAdManager.Instance.ShowVideo(AlneNorSdk.PAGE_MAIN, value => {
				PlayerPrefsTools.TicketPlusOrMinus(5);
				PlayerPrefsTools.AddAdTimes("TimesFreeMoneyAndTicket");
				UIDialog<ObtainWindowDialog>.Instance.Show(ObtainWindowDialog.ObtainType.ticket, 5);
				if (GameConfig.Times_FreeMoneyAndTicket >= 4)
				{
					_btnWatchAd.gameObject.SetActive(false);
				}
			}, "uys60a", "kgagzn");
		}
	}
	
	//渐变显示
	int _moneyShowValue;
	int _totalMoney;
	int _intervalMoney;
	int _increasement;
	private void Update()
	{
		if (_moneyShowValue != _totalMoney)
		{
			_intervalMoney = _totalMoney - _moneyShowValue;
			
			//step
			if (_intervalMoney > 0)
			{
				// The int form of Random.Range excludes its max, so the step is 1 to 1 + gap/10.
				// Example: showing 100 with a total of 150 gives a gap of 50 and a step of 1 to 6.
				// The step never exceeds the gap, so the count never passes the target.
				_increasement = UnityEngine.Random.Range(1, 2 + _intervalMoney / 10);
			}
			else
			{
				// When the total falls, a negative step is drawn, sized from the same gap/10.
				_increasement = UnityEngine.Random.Range(-1, -2 + _intervalMoney / 10);
			}

			_moneyShowValue += _increasement;
			_txtMoneyValue.text = _moneyShowValue.ToString();
		}
	}

	/// <summary>
	/// Changes the recover energy time.
	/// </summary>
	/// <returns>The recover energy time.</returns>
	private IEnumerator ChangeRecoverEnergyTime()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			int countDown;
			// Each second, while a recovery is pending, the remaining seconds are shown as a time
			// without days.
			var isNeedToCountDown = SaveDataManager.Instance.TryGetNextRecoveryEnergyCutDownTime(out countDown);
			if (isNeedToCountDown)
			{
				var time = UtilsTools.TimeToStringFormat(countDown, showDay: false);
				_txtEnergyTime.text = time;
			}
			else
			{
				// With nothing left to recover, the timer text is hidden and the loop ends.
				_txtEnergyTime.gameObject.SetActive(false);
				break;
			}
		}
	}

}
