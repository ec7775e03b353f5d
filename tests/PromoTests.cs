/*
 * Promo codes and sign-in: the promo-code screen, the log-in widget, the promo-code
 * widget and redeeming, against the promo-code server stand-in started in-process on a free
 * loopback port; then the refusals and the server being down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Cynora.Behaviours;
using Cynora.GUI.AlertView;
using Cynora.ProjectZ;
using Cynora.Promocode;
using Cynora.Social;
using UnityEngine;
using Xunit;

public class PromoTests : IDisposable {
	/// <summary>
	/// Each fact gets its own server on a fresh port, started in the constructor and stopped in
	/// Dispose.
	/// </summary>
	readonly PromocodeServer server = new PromocodeServer();
	readonly string baseUrl;
	UIPromocodeScreenBaseController screen;
	UILogInWidgetController login;
	UIPromocodeWidgetController promo;

	/// <summary>
	/// The one-button alert prefab is needed because failures and refusals appear as one-button
	/// alerts, which the facts read back.
	/// </summary>
	public PromoTests() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
		int port = FreePort();
		server.Start(port);
		baseUrl = "http://127.0.0.1:" + port + "/";
		// The provider is pointed at this fact's server before the screen is built.
		PromocodeProvider.Instance.BaseUrl = baseUrl;
		AlertView.Instance.prefabOneBtnAlertView = new GameObject("OneBtnAlert");
		AlertView.Instance.prefabOneBtnAlertView.AddComponent<AlertViewController>();
		BuildScreen();
	}

	public void Dispose() {
		server.Stop();
		Host.Reset();
		Messenger.Cleanup();
	}

	/// <summary>
	/// Binding port 0 lets the system pick a free port. The probe is stopped at once so the server
	/// can bind that port.
	/// </summary>
	static int FreePort() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// The object is deactivated before AddComponent, so a hidden component does not run its
	/// start-up until a fact shows it.
	/// </summary>
	static T Add<T>(bool active = true) where T : Component {
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	// The screen and both widgets as the scene holds them: widgets hidden, fields wired.
	void BuildScreen() {
		// The three root widgets start hidden. The log-in widget keeps a reference to the
		// promo-code widget, which it shows after signing in, and the screen shares that same
		// reference.
		login = Add<UIWidget>(false).gameObject.AddComponent<UILogInWidgetController>();
		login.wdtFacebookBtn = Add<UIWidget>();
		login.wdtGooglePlusBtn = Add<UIWidget>();
		login.txrGoldIcon = Add<UITexture>();
		login.lbLogInInst = Add<UILabel>();
		promo = Add<UIWidget>(false).gameObject.AddComponent<UIPromocodeWidgetController>();
		promo.wdtShareCode = Add<UIWidget>();
		promo.tweenPositionShareCode = promo.wdtShareCode.gameObject.AddComponent<TweenPosition>();
		promo.wdtRedeemCode = Add<UIWidget>();
		promo.tweenAlphRedeemCode = promo.wdtRedeemCode.gameObject.AddComponent<TweenAlpha>();
		promo.wdtShareBtn = Add<UIWidget>();
		promo.wdtShareBtn.gameObject.AddComponent<BoxCollider>();
		promo.wdtRedeemBtn = Add<UIWidget>();
		promo.lbPromocode = Add<UILabel>();
		promo.lbRedeemCode = Add<UILabel>();
		promo.lbShareCodeInstruction = Add<UILabel>();
		promo.txrGoldIcon = Add<UITexture>();
		login.wdtPromocode = promo.GetComponent<UIWidget>();
		screen = Add<UIWidget>(false).gameObject.AddComponent<UIPromocodeScreenBaseController>();
		screen.wdtLogin = login.GetComponent<UIWidget>();
		screen.wdtPromocode = login.wdtPromocode;
	}

	/// <summary>
	/// Steps frames with a 5 ms sleep so replies from the server thread can arrive. It gives up
	/// after 10 s of wall time and then fails the assertion.
	/// </summary>
	static void StepUntil(Func<bool> done) {
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10) {
			Host.Step(0.1f);
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	static PromocodeManager Manager {
		get { return UnityPersistentSingleton<PromocodeManager>.Instance; }
	}

	// Opens the screen, presses log-in and waits for the player's code.
	void LogInAndAwaitCode() {
		screen.gameObject.SetActive(true);
		login.gameObject.SendMessage("OnBtnLogInPress");
		StepUntil(() => Manager.IsPromocodeAvailable);
	}

	/// <summary>
	/// Calls the server directly, outside the game, to read codes or set up state. A form makes the
	/// call a url-encoded POST; without one a GET is sent.
	/// </summary>
	string Server(string path, string form = null) {
		using (HttpClient client = new HttpClient()) {
			HttpResponseMessage reply = form == null
				? client.GetAsync(baseUrl + path).Result
				: client.PostAsync(baseUrl + path, new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
			return reply.Content.ReadAsStringAsync().Result;
		}
	}

	/// <summary>
	/// Reads the "promocode" field of the JSON reply, so facts can compare what the widget shows
	/// with what the server holds for that user.
	/// </summary>
	string CodeOf(string userId) {
		return (MiniJSON.jsonDecode(Server("promocode?userId=" + userId)) as Hashtable)["promocode"] as string;
	}

	/// <summary>
	/// Returns null when no alert is open, so facts can assert that none was shown.
	/// </summary>
	static string AlertTitle() {
		AlertViewController alert = AlertView.Instance.GetComponentInChildren<AlertViewController>();
		return alert == null ? null : alert.title;
	}

	/// <summary>
	/// Presses the alert's only button, then steps a frame so the alert is gone before the next one
	/// is looked for.
	/// </summary>
	static void DismissAlert() {
		AlertView.Instance.GetComponentInChildren<AlertViewController>().gameObject.SendMessage("OnBtnOnePress");
		Host.Step(0.1f);
	}

	/// <summary>
	/// The redeem handler reads the code from the label, so the code is written there before the
	/// press.
	/// </summary>
	void Redeem(string code) {
		promo.lbRedeemCode.text = code;
		promo.gameObject.SendMessage("OnBtnRedeemCodePress");
	}

	[Fact]
	public void ScreenShowsLogInWithoutUserIdAndPromocodeWithOne() {
		// With no signed-in user, showing the screen shows log-in and keeps the promo-code widget
		// hidden, and dismissing hides both.
		screen.gameObject.SetActive(true);
		Assert.True(login.gameObject.activeSelf);
		Assert.False(promo.gameObject.activeSelf);

		screen.gameObject.SendMessage("OnBtnDismissPress");
		Assert.False(screen.gameObject.activeSelf);
		Assert.False(login.gameObject.activeSelf);

		// Once signed in, a user id is available and the screen shows the promo-code widget
		// instead.
		UnityPersistentSingleton<SocialManager>.Instance.LogIn(SocialNetworkType.GPlus);
		Assert.True(Manager.IsUserIdAvailable);
		screen.gameObject.SetActive(true);
		Assert.False(login.gameObject.activeSelf);
		Assert.True(promo.gameObject.activeSelf);

		screen.gameObject.SendMessage("OnBtnDismissPress");
		Assert.False(login.gameObject.activeSelf);
		Assert.False(promo.gameObject.activeSelf);
	}

	[Fact]
	public void LogInNamesGooglePlusThenSignsInAndShowsPromocodeWidget() {
		screen.gameObject.SetActive(true);
		// Only one sign-in button is shown: the one the instruction text names.
		Assert.Equal("Log in with Google+ to get your own gold code", login.lbLogInInst.text);
		Assert.True(login.wdtGooglePlusBtn.gameObject.activeSelf);
		Assert.False(login.wdtFacebookBtn.gameObject.activeSelf);

		// Log-in completes inside the press, with no frame stepped. The widgets swap, and the
		// local user's id is the only one the manager holds.
		login.gameObject.SendMessage("OnBtnLogInPress");

		Assert.False(login.gameObject.activeSelf);
		Assert.True(promo.gameObject.activeSelf);
		Assert.Equal(new List<string> { Social.localUser.id }, Manager.GetUserIds());
	}

	[Fact]
	public void PromocodeWidgetLoadsThenShowsAndSharesTheCode() {
		screen.gameObject.SetActive(true);
		login.gameObject.SendMessage("OnBtnLogInPress");
		// While the code loads, the label shows "." with the activity indicator running, and the
		// share button's collider is off so it cannot be pressed.
		Assert.Equal(".", promo.lbPromocode.text);
		Assert.True(Handheld.ActivityIndicatorRunning);
		Assert.False(promo.wdtShareBtn.GetComponent<BoxCollider>().enabled);
		Assert.False(promo.wdtRedeemCode.gameObject.activeSelf);

		// Once loaded, the label shows the code the server holds for this user, the share button
		// is enabled and fully opaque, and the redeem field appears.
		StepUntil(() => Manager.IsPromocodeAvailable);
		string code = CodeOf(Social.localUser.id);
		Assert.Equal(code, promo.lbPromocode.text);
		Assert.Equal("Share your code " + code + ": a friend who redeems it gets 100 gold and you get 50 gold", promo.lbShareCodeInstruction.text);
		Assert.True(promo.wdtShareBtn.GetComponent<BoxCollider>().enabled);
		Assert.Equal(1f, promo.wdtShareBtn.alpha);
		Assert.False(Handheld.ActivityIndicatorRunning);
		Assert.True(promo.wdtRedeemCode.gameObject.activeSelf);

		// Only the opening of the shared text is fixed by the assertion.
		promo.gameObject.SendMessage("OnBtnSharePress");
		Assert.StartsWith("Use my gold code, " + code + ", and get 100 free gold", ShareSheet.LastSharedText);
	}

	[Fact]
	public void RedeemFieldStaysHiddenForAUserWhoHasRedeemed() {
		// The user redeems a code on the server before logging in, so the game learns of it from
		// its own query.
		Social.localUser.Authenticate(null);
		Server("redeem", "userId=" + Social.localUser.id + "&code=" + CodeOf("someone-else"));
		LogInAndAwaitCode();
		Host.Step(2f);
		Assert.True(Manager.IsPromocodeRedeemed);
		Assert.False(promo.wdtRedeemCode.gameObject.activeSelf);
	}

	[Fact]
	public void RedeemingAnotherUsersCodeFadesTheFieldAndPaysTheRewardOnce() {
		LogInAndAwaitCode();
		uint gold = Wallet.Instance.Gold;

		// Redeeming a friend's code pays 100 gold. The field then fades below 0.1 alpha without
		// any alert.
		Redeem(CodeOf("friend"));
		StepUntil(() => Manager.IsPromocodeRedeemed);

		Assert.Equal(gold + 100, Wallet.Instance.Gold);
		StepUntil(() => promo.wdtRedeemCode.alpha < 0.1f);
		Assert.Null(AlertTitle());

		// A second redeem is refused with the server's message and pays nothing more.
		Redeem(CodeOf("another-friend"));
		StepUntil(() => AlertTitle() == "You have already redeemed a code");
		Assert.Equal(gold + 100, Wallet.Instance.Gold);
	}

	[Fact]
	public void OwnOrUnknownCodeIsRefusedWithTheServersMessage() {
		LogInAndAwaitCode();
		uint gold = Wallet.Instance.Gold;

		// Both the player's own code and an unknown code are refused. Each alert is dismissed, so
		// AlertTitle then finds the next one.
		Redeem(Manager.Promocode);
		StepUntil(() => AlertTitle() == "You can't redeem your own code");
		DismissAlert();
		Redeem("NOSUCH");
		StepUntil(() => AlertTitle() == "There is no such code");
		DismissAlert();
		Assert.Equal(gold, Wallet.Instance.Gold);
		Assert.False(Manager.IsPromocodeRedeemed);
	}

	[Fact]
	public void QueryWithTheServerDownFailsWithAnAlert() {
		// With the server stopped before log-in, the code query fails. An OK alert appears, the
		// indicator stops, no code becomes available and sharing stays disabled.
		server.Stop();
		screen.gameObject.SetActive(true);
		login.gameObject.SendMessage("OnBtnLogInPress");

		StepUntil(() => AlertTitle() == "Could not reach the promo code server. Please try again later");
		Assert.Equal("OK", AlertView.Instance.GetComponentInChildren<AlertViewController>().buttonTitles[0]);
		Assert.False(Handheld.ActivityIndicatorRunning);
		Assert.False(Manager.IsPromocodeAvailable);
		Assert.False(promo.wdtShareBtn.GetComponent<BoxCollider>().enabled);
	}
}
