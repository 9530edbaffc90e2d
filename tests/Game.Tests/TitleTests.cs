// The title scene: the game starts, asks the server for the version, and shows the title screen.
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TitleTests
	{
		[Fact]
		public void StartShowsTitleAfterVersionReply()
		{
			using (Game game = new Game())
			{
				Assert.Equal(new[] { "m_xml_version.php" }, game.Host.Server.Requests);
				Assert.True(Object.FindObjectOfType(typeof(FacebookManager)) is FacebookManager fb && fb.isInit);
				Assert.Contains("BGM_LOBBY_0001", AudioController.Playing);
				string screen = game.Screen();
				Assert.Contains("BT_Guest", screen);
				Assert.Contains("BT_Facebook", screen);
				Assert.Contains("BT_Setting", screen);
				Assert.DoesNotContain("Loading", screen);
				Assert.Empty(game.Host.Errors);
			}
		}
	
		[Fact]
		public void StartWithoutServerShowsReconnect()
		{
			GameServer.Server down = GameServer.Server.Start(0);
			down.Stop();
			using (Game game = new Game(server: down))
			{
				Assert.Contains("ReConnectUI", game.Screen("PP_SceneManager"));
				Assert.DoesNotContain("Loading", game.Screen("PP_SceneManager"));
				Assert.False(((FacebookManager)Object.FindObjectOfType(typeof(FacebookManager))).isInit);
			}
		}
	}
}
