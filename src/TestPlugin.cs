/*
 * Test screen whose button methods call store, ad, Google Play Games, leaderboard, achievement and
 * AWS replay services, and append each outcome to the txt label through log. Start subscribes to
 * the Purchaser events so that init and purchase results appear. Backspace quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class TestPlugin : MonoBehaviour
{
	public Text txt;
	void Start()
	{
		Purchaser.instance.onInitHandler += (() => {
			
			log("google store init success");
		});

		Purchaser.instance.onBuySucessHandler += ((p) => {

			log("buy success " + p);
		});

		Purchaser.instance.onBuyFailHandler += ((p) => {

			log("buy fail " + p);
		});
		log("start");
	}

	public void showAds()
	{
		// Shows the full-screen ad only once UAManager reports one is loaded; otherwise it logs
		// why.
		if (!UAManager.instance.isFullADLoaded)
		{
			log("UAManager dont have full ad loaded");
			return;
		}
		UAManager.instance.showFullAD();
	}

	public void buy()
	{
		// Buying before the purchaser is initialized only logs a message.
		if (Purchaser.instance.IsInitialized())
		{
			Purchaser.instance.BuyProductID("gems_30");
		}
		else
		{
			log("purchaser not ready !");
		}
	}

	public void showAds2()
	{
		ADManager.instance.showFullAD();
	}


	public void loginToGP()
	{
		// If already connected, the player's details are logged at once.
		if (GPlayService.instance.isReady)
		{
			AM.instance.logEvent("HaveLoginedGP5");
			log("have logined gp");
			log("login gp success " + GPlayService.instance.currentPlayer.name +"|"+
				GPlayService.instance.currentPlayer.playerId + "|" +
				GPlayService.instance.currentPlayer.iconImageUrl);
		}
		else
		{
			// Handlers are attached before ConnectService so its result is caught. Each press
			// while not ready adds another pair of handlers.
			GPlayService.instance.OnConnectSuccessHandler += delegate()
			{
				log("login gp success " + GPlayService.instance.currentPlayer.name +"|"+
					GPlayService.instance.currentPlayer.playerId + "|" +
					GPlayService.instance.currentPlayer.iconImageUrl);
			};

			GPlayService.instance.OnConnectFailHandler += delegate()
			{
				log("login gp fail");
			};

			GPlayService.instance.ConnectService();
		}
	}

	public void submitScore()
	{
		GPlayService.instance.SubmitScore("LEADERBOARD_ID_PLACEHOLDER_1", 5, (p)=>{
			log("submit score :"+ p);
		});
	}

	public void showLeaderBoard()
	{
		GPlayService.instance.ShowLeaderBoard("LEADERBOARD_ID_PLACEHOLDER_2");
	}

	public void unlockAchive()
	{
		AchievementUtil.unlock("ACHIEVEMENT_ID_PLACEHOLDER_1");

		AchievementUtil.increase("ACHIEVEMENT_ID_PLACEHOLDER_2", 3);
	}

	public void showAchive()
	{
		AchievementUtil.show();
	}

	public void getReplays()
	{
		AWSManager.instance.getReplays ((p) => {
			log("get replays " + (p != null));
		
		});
	}
		

	public void log(string msg)
	{
		// Each message is added as a new line after the label's existing text.
		txt.text = txt.text + msg + "\n";
	}


	void Update()
	{
		if ( Input.GetKeyDown(KeyCode.Backspace))
		{
			Application.Quit();
		}
	}

	public void debugMsg(string s)
	{

		log(s);
	}
}
