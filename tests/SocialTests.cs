/*
 * Tests friends, chat, mail, assist pokemon and space views over the logic server. The in-process
 * Server stands in for other accounts: it registers them, sends requests and chat, posts mail and
 * registers helpers, while Run drives this client's UI. A wait follows server actions so the
 * client can receive what was pushed. Start followed by a reload of the slot acts as a restart,
 * which checks that saved state survives. Persistence is also checked by reading files under
 * Paths.savePath.
 */
using Xunit;

namespace Tests
{
    // Issue 11: friends, chat, mail and assist pokemon over the logic server; the second player (bob) is
    // driven at the server level.
    public class SocialTests : GameTest
    {
        [Fact]
        public void AfterLoginTheFriendListMailAndOfflineChatArrive()
        {
            Register("bob@x.com", "secret1");
            Register("cid@x.com", "secret1");
            // The third account is registered last and is the one logged in; its id is the target
            // of the other accounts' actions.
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            string ann = Server.PlayerId("ann@x.com");
            // This request stays pending and shows in the mail list as the sender's name and id.
            Server.RequestFriend("cid@x.com", ann);
            Server.RequestFriend("ann@x.com", Server.PlayerId("bob@x.com"));
            // After the request and its accept the two accounts are friends before this client
            // enters the world.
            Server.AcceptFriend("bob@x.com", ann);
            Server.Chat("bob@x.com", ann, "hello");
            Server.PostSystemMail("ann@x.com", "Welcome", "A gift", "3005");
            DataManager.I.currData = new GameData();
            // A fresh slot is written so that the chain below has exactly one slot to load.
            DataManager.I.SaveData("slot");
            // The world is entered only at the end of this chain, and the friend list, mail and
            // offline chat are expected to have arrived by then.
            Run("click btnAccept\nwait 0.2\nclick m_BtnReturnLogin\nwait 0.5\nclick btnContinue\nwait 0.2\nclick btn_Load\nclick btnAccept\nwait 0.5");

            Assert.Contains("firendinfoTips", Show());
            Run("click btnFriend\nwait 0.2\nclick bg");
            string show = Show();
            // Opening the chat with the friend clears the new-chat marker.
            Assert.DoesNotContain("firendinfoTips", show);
            Assert.Contains("labName \"bob@x.com\"", show);
            Assert.Contains("tips_emailCircle", show);
            Assert.Contains("bob@x.com: hello", Label("root/labContent"));
            Run("click btn_email");
            // The pending friend request is listed before the system mail, one entry per line.
            Assert.Equal("cid@x.com (" + Server.PlayerId("cid@x.com") + ")\nWelcome: A gift", Label("labEmail"));
            EnterAgain();
            // After a restart the marker stays off, so the read state was kept.
            Assert.DoesNotContain("firendinfoTips", Show());
        }

        [Fact]
        public void FriendRequestsBothWaysAndAnUnknownId()
        {
            Register("bob@x.com", "secret1");
            Register("cid@x.com", "secret1");
            EnterWorld(new GameData());
            string ann = Server.PlayerId("ann@x.com");
            string bob = Server.PlayerId("bob@x.com");
            Server.PlayerId("cid@x.com");
            // An id with no account behind it ends in a dialog.
            Run("click btnFriend\nwait 0.2\ntype inputFriendId 99999\nclick btn_addFriend\nwait 0.2");
            Assert.Equal("k2142", Dialog());
            Run("click btnAccept\ntype inputFriendId " + bob + "\nclick btn_addFriend\nwait 0.2");
            // A real id gives no dialog; the request waits for the other side.
            Assert.Null(Dialog());
            // The server answers 0 when the pending request is accepted.
            Assert.Equal(0u, Server.AcceptFriend("bob@x.com", ann));
            Run("wait 0.2");
            Assert.Contains("labName \"bob@x.com\"", Show());

            Server.RequestFriend("cid@x.com", ann);
            Run("wait 0.2\nclick btn_email");
            Assert.Contains("cid@x.com (", Label("labEmail"));
            // btn_agree accepts the request from the mail list; the contacts list then holds both
            // friends.
            Run("click btn_agree\nwait 0.2\nclick btn_contacts\nwait 0.2");
            string show = Show();
            Assert.Contains("labName \"bob@x.com\"", show);
            Assert.Contains("labName \"cid@x.com\"", show);
        }

        // A new start of the game, logged in as before, into the world from the local slot.
        private void EnterAgain()
        {
            Start();
            Run("click m_BtnReturnLogin\nwait 0.5\nclick btnContinue\nwait 0.2\nclick btn_Load\nclick btnAccept\nwait 0.5");
        }

        [Fact]
        public void SystemMailIsKeptEncryptedAndReadBackOnTheNextStart()
        {
            EnterWorld(new GameData());
            Server.PostSystemMail("ann@x.com", "Welcome", "A gift", "3005");
            Server.PostSystemMail("ann@x.com", "News", "Fruit", "");
            EnterAgain();
            Run("click btnFriend\nwait 0.2");
            Assert.Contains("tips_emailCircle", Show());
            // Both mails arrive unread after the restart.
            Assert.Equal(new[] { false, false }, Giftshiti.I.isReadList);
            Run("click btn_email");
            // The mail posted second is listed first.
            Assert.Equal("News: Fruit\nWelcome: A gift", Label("labEmail"));
            string file = System.IO.File.ReadAllText(System.IO.Path.Combine(Paths.savePath, "Save", "giftshiti.txt"));
            // The subject must not appear in plain text in the stored mail file.
            Assert.DoesNotContain("Welcome", file);

            EnterAgain();
            Run("click btnFriend\nwait 0.2");
            Assert.DoesNotContain("tips_emailCircle", Show());
            Run("click btn_email");
            Assert.Equal("News: Fruit\nWelcome: A gift", Label("labEmail"));
            // After a second restart the circle is gone and both read flags are set, so opening
            // the list wrote the read state.
            Assert.Equal(new[] { true, true }, Giftshiti.I.isReadList);
        }

        [Fact]
        public void ChatFromAFriendIsSavedAndABlockedStrangerIsIgnored()
        {
            Register("bob@x.com", "secret1");
            Register("cid@x.com", "secret1");
            EnterWorld(new GameData());
            string ann = Server.PlayerId("ann@x.com");
            Server.PlayerId("cid@x.com");
            Server.RequestFriend("ann@x.com", Server.PlayerId("bob@x.com"));
            Server.AcceptFriend("bob@x.com", ann);
            Server.Chat("bob@x.com", ann, "hello");
            Run("wait 0.2");
            Assert.Contains("firendinfoTips", Show());
            string file = System.IO.File.ReadAllText(System.IO.Path.Combine(Paths.savePath, "Save", "chatConten.txt"));
            // The received line must not appear in plain text in the chat file.
            Assert.DoesNotContain("hello", file);
            Run("click btnFriend\nwait 0.2\nclick bg\ntype inputChat hi bob\nclick btnSend\nwait 0.2");
            Assert.Contains("bob@x.com: hello\n", Label("root/labContent"));
            // The player's own line is prefixed with his id, not his name.
            Assert.EndsWith(ann + ": hi bob", Label("root/labContent"));

            Server.Chat("cid@x.com", ann, "buy gold");
            Run("wait 0.2");
            Assert.Contains("labName \"bob@x.com\"", Show());
            // Chat from someone who is not a friend opens under that sender while the friend list
            // stays as it was.
            Assert.Equal("cid@x.com", Label("root/labTitle"));
            // btnShield blocks the stranger whose chat is open.
            Run("click btn_recently\nclick bg\nclick btnShield");
            Assert.Contains(": buy gold", Label("root/labContent"));
            Server.Chat("cid@x.com", ann, "buy more");
            Run("wait 0.2");
            Assert.DoesNotContain("buy more", Label("root/labContent"));
            // Three lines are kept: the friend's, the player's own and the stranger's line from
            // before the block.
            Assert.Equal(3, ChatSave.I.chatLines.Count);
            EnterAgain();
            // The count is the same after a restart, so the saved lines are read back and the
            // blocked line was never stored.
            Assert.Equal(3, ChatSave.I.chatLines.Count);
        }

        /// <summary>
        /// Builds two pokemon of species 10031, at level 5 (index 0) and level 12 (index 1).
        /// </summary>
        private static GameData TwoPokemons()
        {
            GameData data = new GameData();
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(5));
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(12));
            return data;
        }

        [Fact]
        public void RegisterAnAssistPokemonAndSeeItInMyPanel()
        {
            EnterWorld(TwoPokemons());
            Run("click btnAssist\nwait 0.2");
            Assert.Contains("noAssistTip", Show());
            // slots/1 shows the level-5 pokemon first, as the next test checks; rightBtn pages to
            // the level-12 one.
            Run("click changeBtn\nwait 0.2\nclick slots/1\nwait 0.2\nclick rightBtn");
            Assert.Equal("12", Label("levelVal"));
            // zhuzhanBtn registers the shown pokemon as the assist.
            Run("click zhuzhanBtn\nwait 0.2\nclick closeBtn\nclick btnAssist\nwait 0.2");
            Assert.Equal("pokemon_10031", Label("selfPanel/labAssistName"));
            Assert.Equal("12", Label("selfPanel/labAssistLv"));
            Assert.DoesNotContain("noAssistTip", Show());
            Assert.True(DataManager.I.currData.isHasUserID);
            // Registering also sets the user id, which must match the id the server gave the
            // account.
            Assert.Equal(Server.PlayerId("ann@x.com"), DataManager.I.currData.userId.ToString());
        }

        // Paging the assist details: a held item is no equipment, and the next pokemon's equipment shows again.
        [Fact]
        public void AssistDetailsShowEachPokemonsEquipment()
        {
            GameData data = TwoPokemons();
            data.pokemons[0].equipItem = new ItemData { hashId = 3033, amount = 1 };
            // The first pokemon's item sits in equipItem and the second's in equipItem_equip; only
            // the second counts as equipment.
            data.pokemons[1].equipItem_equip = new ItemData { hashId = 3033, amount = 1 };
            EnterWorld(data);
            Run("click btnAssist\nwait 0.2\nclick changeBtn\nwait 0.2\nclick slots/1\nwait 0.2");
            Assert.Equal("5", Label("levelVal"));
            Assert.DoesNotContain("equipIcon", Show());
            Run("click rightBtn\nwait 0.2");
            Assert.Contains("equipIcon <icon_3033>", Show());
        }

        // A player's client answers a look at his space with every badge and celestial beast he has.
        [Fact]
        public void TheSpaceAnswerListsEveryBadgeAndBeast()
        {
            GameData data = TwoPokemons();
            data.UpdateItemAmount(3029, 1);
            data.UpdateItemAmount(3030, 1);
            data.isChallangeWoodCelestialMonster = true;
            data.isChallangeWaterCelestialMonster = true;
            EnterWorld(data);
            string[] space = null;
            // The player asks for his own space, so his own client answers and the callback keeps
            // the answer's fields.
            NetVerUtil.Instance.ReqViewOtherSpace(s => space = s, pos => { }, () => { }, Server.PlayerId("ann@x.com"));
            Run("wait 0.2");
            // Field 6 lists the beast ids and field 7 the item ids, in the order asserted.
            Assert.Equal("10073,10070", space[6]);
            Assert.Equal("3029,3030", space[7]);
        }

        [Fact]
        public void ViewAPlayersSpaceAnsweredByHisClient()
        {
            Register("bob@x.com", "secret1");
            GameData data = TwoPokemons();
            data.playerName = "Ann";
            data.playHourCount = 3;
            data.playMinuteCount = 7;
            EnterWorld(data);
            string ann = Server.PlayerId("ann@x.com");
            Server.RequestFriend("ann@x.com", Server.PlayerId("bob@x.com"));
            Server.AcceptFriend("bob@x.com", ann);
            // The friend has no client in the game to answer, so viewing his space ends in a
            // dialog.
            Run("wait 0.2\nclick btnFriend\nwait 0.2\nclick bg\nclick btnSpace\nwait 0.2");
            Assert.Equal("k2120", Dialog());
            Run("click btnAccept\nclick btn_close");

            // Viewing his own space is answered by this client with the data set above.
            PokemonRentMgr.Instance.ToViewOtherSpace(ann);
            Run("wait 0.2");
            Assert.Equal("Ann", Label("otherPanel/labName"));
            // Hours and minutes are padded to two digits: 3 and 7 give "03:07".
            Assert.Equal("03:07", Label("otherPanel/labPlayTime"));
            Assert.Equal("2", Label("otherPanel/labPkmCount"));

            Start();
            Run("click m_BtnReturnLogin\nwait 0.5");
            // Back at the login screen no client answers the same request, so the dialog comes
            // back.
            PokemonRentMgr.Instance.ToViewOtherSpace(ann);
            Run("wait 0.2");
            Assert.Equal("k2120", Dialog());
        }

        // Opens the wood celestial challenge and starts it.
        private void BeginChallenge()
        {
            // The panel is loaded first and GoEnter runs in the load callback, before the
            // challenge button can be clicked.
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_CelestialMonstersChallange, go => go.GetComponent<Panel_CelestialMonstersChallange>().GoEnter("Wood"));
            Run("wait 0.5\nclick beginChallange\nwait 0.3");
        }

        [Fact]
        public void BeforeAChallengeAFriendsHelperElseTheSystemsElseNone()
        {
            Register("bob@x.com", "secret1");
            Register("cid@x.com", "secret1");
            EnterWorld(TwoPokemons());
            string ann = Server.PlayerId("ann@x.com");
            string bob = Server.PlayerId("bob@x.com");
            string cid = Server.PlayerId("cid@x.com");
            Server.RequestFriend("ann@x.com", bob);
            Server.AcceptFriend("bob@x.com", ann);
            BeginChallenge();
            // With no helper registered on the server, the challenge goes straight to the fight.
            Assert.Contains("Panel_Fighting", Show());
            // A long wait here lets that fight run before the next attempt.
            Run("wait 60");

            Server.Assist("cid@x.com", ByteTool.CombinData("iiiiisssss", 0, 10031, 30, 0, 0, "1", "1#2", "1#1#1#1#1#1", "0#0#0#0#0#0", "1#1#1#1#1#1"));
            BeginChallenge();
            // A helper from a non-friend counts as the system's; labInfo starts with the lender
            // id, species and level.
            Assert.StartsWith(cid + ",10031,30,", Label("labInfo"));
            Assert.True(DataManager.I.currData.isSystemPkmRent);
            Server.Assist("bob@x.com", ByteTool.CombinData("iiiiisssss", 0, 10031, 40, 0, 0, "1", "1#2", "1#1#1#1#1#1", "0#0#0#0#0#0", "1#1#1#1#1#1"));
            BeginChallenge();
            // Once a friend has a helper too, the friend's level-40 helper is chosen and the
            // system flag is cleared.
            Assert.StartsWith(bob + ",10031,40,", Label("labInfo"));
            Assert.False(DataManager.I.currData.isSystemPkmRent);
        }

        // A helper saved without skills (an empty field in his record) still joins the fight.
        [Fact]
        public void AHelperWithoutSkillsJoinsTheFight()
        {
            Register("cid@x.com", "secret1");
            EnterWorld(TwoPokemons());
            // The seventh field is empty, and the helper must still be able to fight.
            Server.Assist("cid@x.com", ByteTool.CombinData("iiiiisssss", 0, 10031, 40, 0, 0, "1", "", "1#1#1#1#1#1", "0#0#0#0#0#0", "1#1#1#1#1#1"));
            BeginChallenge();
            Run("click pickBtn\nwait 0.5");
            Assert.Contains("Panel_Fighting", Show());
        }
    
        // The system's helper (cid's, not a friend) fights on my side; then the fight screen offers to add cid and
        // accepting sends him the request and gives his pokemon back. A friend's helper just goes back.
        [Fact]
        public void AfterAFightWithTheSystemsHelperTheLenderIsAskedToBeAFriend()
        {
            Register("cid@x.com", "secret1");
            EnterWorld(TwoPokemons());
            string ann = Server.PlayerId("ann@x.com");
            string cid = Server.PlayerId("cid@x.com");
            Server.Assist("cid@x.com", ByteTool.CombinData("iiiiisssss", 0, 10031, 40, 0, 0, "1", "1#2", "1#1#1#1#1#1", "0#0#0#0#0#0", "1#1#1#1#1#1"));
            BeginChallenge();
            Run("click pickBtn\nwait 10");
            // labOur shows the borrowed pokemon with its species and level.
            Assert.StartsWith("pokemon_10031 Lv40", Label("labOur"));
            Assert.Equal(cid, Label("addFriend/root/lab_name"));
            Run("click okBtn\nwait 0.2");
            Assert.Equal("k2141", Label("labTips"));
            // Back at two pokemon, the borrowed one has been returned.
            Assert.Equal(2, DataManager.I.currData.pokemons.Count);
            Assert.DoesNotContain("Panel_Fighting", Show());
            // Accepting on the lender's side returns 0, so the request was sent.
            Assert.Equal(0u, Server.AcceptFriend("cid@x.com", ann));

            BeginChallenge();
            Run("click pickBtn\nwait 10");
            // Now that the lender is a friend, the fight ends with no add-friend prompt.
            Assert.DoesNotContain("Panel_Fighting", Show());
            Assert.Equal(2, DataManager.I.currData.pokemons.Count);
            // the slot saved as the fight began still holds the borrowed pokemon: loading gives it back
            Start();
            Run("click m_BtnReturnLogin\nwait 0.2\nclick btnContinue\nwait 0.2\nclick btn_Load\nclick btnAccept\nwait 0.5");
            // Loading the slot still gives two pokemon after the borrowed one is handed back.
            Assert.Equal(2, DataManager.I.currData.pokemons.Count);
        }
}
}
