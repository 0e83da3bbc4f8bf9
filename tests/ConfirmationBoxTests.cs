/*
 * Drives the shared confirmation box directly through its singleton and checks what the shell
 * shows. With only an accept callback, no cancel button appears. Each click runs the matching
 * callback, and the box closes unless closeOnClick was turned off.
 */
using Xunit;

namespace Tests
{
    public class ConfirmationBoxTests : GameTest
    {
        [Fact]
        public void AcceptRunsTheCallbackAndHidesTheBox()
        {
            bool accepted = false;
            UISingleton<UIConfirmationBox>.Instance.Show("Save the game?", () => accepted = true);
            // The shell dump lists the body label with its text in quotes. The button check below
            // shows that no cancel button is drawn when no cancel callback is given.
            Assert.Contains("labBody \"Save the game?\"", Shell.Show());
            Assert.DoesNotContain("btnCancel", Shell.Show());

            Run("click btnAccept");

            Assert.True(accepted);
            Assert.False(UISingleton<UIConfirmationBox>.Instance.opening);
            Assert.DoesNotContain("labBody", Shell.Show());
        }

        [Fact]
        public void CancelRunsTheCancelCallbackOnly()
        {
            bool accepted = false;
            bool cancelled = false;
            UISingleton<UIConfirmationBox>.Instance.Show("Delete?", () => accepted = true, () => cancelled = true);
            // When a cancel callback is given, the cancel label appears with the key k8007 as its
            // text.
            Assert.Contains("labCancel \"k8007\"", Shell.Show());

            Run("click btnCancel");

            Assert.True(cancelled);
            Assert.False(accepted);
            Assert.False(UISingleton<UIConfirmationBox>.Instance.opening);
        }

        [Fact]
        public void BoxThatIsToStayOpenStaysAfterAClick()
        {
            UIConfirmationBox box = UISingleton<UIConfirmationBox>.Instance;
            int accepted = 0;
            // closeOnClick is set before Show, so the box stays open through both clicks and runs
            // the callback twice.
            box.closeOnClick = false;
            box.Show("Upload?", "Yes", () => accepted++);

            Run("click btnAccept\nclick btnAccept");

            Assert.Equal(2, accepted);
            Assert.True(box.opening);
        }
    }
}
