/*
 * Drives the login, registration, activation and password screens through the shell, against a
 * server started for each test. Results are read from the confirmation box text, from labels, from
 * the account file, or from what the server holds. Many checks compare text keys instead of
 * translated words. A dialog is dismissed with btnAccept before the next step, because the next
 * login goes through the same screen. Tests that use mailed codes read the last code the server
 * sent.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Job 2: log in and the cache check after it; job 3: register, verification code, change password;
    // job 4: activation and password retrieval over the socket server.
    public class LoginTests : GameTest
    {
        [Fact]
        public void LoginChecksTheInputsBeforeSending()
        {
            // Each bad input is refused before anything is sent, so no wait follows these logins.
            // Each refusal shows its own key.
            Login("", "secret1");
            Assert.Equal("k2002", Dialog());
            Run("click btnAccept");
            Login("ab", "secret1");
            Assert.Equal("k2025", Dialog());
            Run("click btnAccept");
            Login("ann@x.com", "");
            Assert.Equal("k2008", Dialog());
            Run("click btnAccept");
            Login("ann@x.com", "12345");
            Assert.Equal("k2027", Dialog());
        }

        [Fact]
        public void ServerRefusesUnknownAccountAndWrongPassword()
        {
            Login("nobody@x.com", "secret1");
            Assert.Equal("k2001", Dialog());
            Run("click btnAccept");
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret2");
            // A wrong password shows the same key as the five-character password refused locally,
            // and no account is set.
            Assert.Equal("k2027", Dialog());
            Assert.Null(GameData.currentAcc);
        }

        [Fact]
        public void LoginRemembersTheAccountAndUploadsLocalSaves()
        {
            SaveLocally("first");
            Start();
            Run("click btnAccept");
            Register("ann@x.com", "secret1");
            // One click on btnRemPwd ticks the remember option. The account file then begins with
            // the account and a comma.
            Run("click btnLogupReturn\nclick btnRemPwd");
            Login("ann@x.com", "secret1");

            Assert.Equal("ann@x.com", GameData.currentAcc);
            Assert.StartsWith("ann@x.com,", File.ReadAllText(GameData.encryptFileName));
            Assert.Equal("k2237", Dialog());
            Run("click btnAccept\nwait 0.2");
            // After the upload prompt is accepted, the server holds two caches for the account.
            Assert.Equal(2, Server.Caches("ann@x.com").Count);
            Assert.Contains("offset", Show());
        }

        [Fact]
        public void LoginWithRememberUntickedKeepsOnlyTheAccount()
        {
            Register("ann@x.com", "secret1");
            // Two clicks tick the option and then untick it again, so only the account is written
            // to the file.
            Run("click btnLogupReturn\nclick btnRemPwd\nclick btnRemPwd");
            Login("ann@x.com", "secret1");

            Assert.Equal("ann@x.com", GameData.currentAcc);
            Assert.Equal("ann@x.com", File.ReadAllText(GameData.encryptFileName));
        }

        [Fact]
        public void LoginOnAnotherDeviceDownloadsTheAccountsSaves()
        {
            SaveLocally("first");
            Start();
            Run("click btnAccept");
            Register("ann@x.com", "secret1");
            Run("click btnLogupReturn");
            Login("ann@x.com", "secret1");
            Run("click btnAccept\nwait 0.2");
            // Deleting the local Save folder and restarting stands for a device that has none of
            // the account's saves.
            Directory.Delete(Path.Combine(DataFolder, "persistent", "Save"), true);
            Start();

            Login("ann@x.com", "secret1");
            Assert.Equal("k2222", Dialog());
            Run("click btnAccept");
            Assert.Equal("k2223", Dialog());
            Run("click btnAccept\nwait 0.2");

            // Init reads the save folder again. The one save, "first", is back after the two
            // prompts are accepted.
            DataManager.I.Init();
            Assert.Equal(1, DataManager.I.Size());
            Assert.Equal("first", DataManager.I.GetSave_Name(0));
        }

        [Fact]
        public void RegisterRefusesMismatchAndTakenAccount()
        {
            // A mismatched confirmation is refused at once, with no wait. Registering a taken
            // account needs the server's answer, so that one waits 0.2 s.
            Run("click btnLogup\ntype logupID ann@x.com\ntype logupPWD secret1\ntype logupConfrimPWD secret2\nclick btnToLogup");
            Assert.Equal("k2014", Dialog());
            Run("click btnAccept\nclick btnLogupReturn");
            Register("ann@x.com", "secret1");
            Run("click btnLogup\ntype logupID ann@x.com\ntype logupPWD secret1\ntype logupConfrimPWD secret1\nclick btnToLogup\nwait 0.2");
            Assert.Equal("k2219", Dialog());
        }

        [Fact]
        public void VerificationCodeIsMailedAndTheButtonCountsDown()
        {
            Run("click btnLogup\ntype logupID ann@x.com\ntype logupPWD secret1\ntype logupConfrimPWD secret1\nclick btnSendRegAct\nwait 0.2");

            Assert.Equal("k2231", Dialog());
            Assert.NotNull(Server.LastCode("ann@x.com"));
            // After 10 s the button label reads 50, so the countdown starts at 60. After 63 s in
            // all, the label is back to its key.
            Run("wait 10");
            Assert.Equal("50", Label("panelLogup/btnSendRegAct/Label"));
            Run("wait 53");
            Assert.Equal("k2210", Label("panelLogup/btnSendRegAct/Label"));
        }

        [Fact]
        public void ChangedPasswordIsTheOneThatLogsIn()
        {
            Register("ann@x.com", "secret1");
            // After the change, the old password fails with the wrong-password key, and the new
            // one logs in.
            Run("click btnModifyPwd\ntype ModID ann@x.com\ntype ModOldPWD secret1\ntype ModPWD secret2\ntype ModConfrimPWD secret2\nclick btnDetermine\nwait 0.2");
            Assert.Equal("k2249", Dialog());
            Run("click btnAccept");

            Login("ann@x.com", "secret1");
            Assert.Equal("k2027", Dialog());
            Run("click btnAccept");
            Login("ann@x.com", "secret2");
            Assert.Equal("ann@x.com", GameData.currentAcc);
        }

        [Fact]
        public void AccountIsActivatedWithTheMailedCode()
        {
            Register("ann@x.com", "secret1");
            Run("click btnToActiveAccPanel\ntype actID ann@x.com\nclick btnSendAct\nwait 0.2");
            // Sending the activation code shows k2021 in the tips. After the right code, the tips
            // show two keys together, and the login field is filled with the account.
            Assert.Equal("k2021", Label("Panel_GetAwards/tips/labTips"));

            Run("type activateCode " + Server.LastCode("ann@x.com") + "\nclick btnToActivate\nwait 0.2");
            Assert.Equal("k2062k2023", Label("Panel_GetAwards/tips/labTips"));
            Assert.Equal("ann@x.com", Label("panelLogin/loginID"));
        }

        [Fact]
        public void WrongActivationCodeShowsTheServersError()
        {
            Register("ann@x.com", "secret1");
            // 0000 is typed in place of the mailed code. The server's refusal is shown in the
            // error panel with the text ConnectTips gives for error 3.
            Run("click btnToActiveAccPanel\ntype actID ann@x.com\nclick btnSendAct\nwait 0.2\ntype activateCode 0000\nclick btnToActivate\nwait 0.2");

            Assert.Contains("errorTips", Show());
            Assert.Equal(ConnectTips.Instance.GetErrorInfo(3), Label("errorTips/labError"));
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheMailedCode()
        {
            Register("ann@x.com", "secret1");
            Run("click btnRetPwd\ntype accRet ann@x.com\nclick btnGetCode\nwait 0.2");
            Assert.Equal("k2016", Dialog());
            // The new password is typed twice, along with the mailed code. Logging in with it
            // afterwards sets the current account.
            Run("click btnAccept\ntype pwdfRes secret3\ntype pwdsRes secret3\ntype codeRet " + Server.LastCode("ann@x.com") + "\nclick btnRetrieveCon\nwait 0.2");

            Login("ann@x.com", "secret3");
            Assert.Equal("ann@x.com", GameData.currentAcc);
        }

        [Fact]
        public void RecoveryCodeButtonOpensAgainAfterItsCountdown()
        {
            Register("ann@x.com", "secret1");
            Run("click btnRetPwd\ntype accRet ann@x.com\nclick btnGetCode\nwait 0.2\nclick btnAccept\nwait 10");
            GameObject button = GameObject.Find("btnGetCode");
            // 10 s after the code is sent, the button cannot be clicked and shows k2017. After 61
            // s in all, it can be clicked again and shows k2018.
            Assert.False(button.GetComponent<BoxCollider>().enabled);
            Assert.Equal("k2017", button.GetComponentInChildren<UILabel>().text);

            Run("wait 51");
            Assert.True(button.GetComponent<BoxCollider>().enabled);
            Assert.Equal("k2018", button.GetComponentInChildren<UILabel>().text);
        }
    }
}
