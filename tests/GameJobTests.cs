using Xunit;

namespace Tests
{
    public class GameJobTests
    {
        [Fact]
        public void NewGameSeedsTheSaveAndStartsTheTutorial()
        {
            string output = GameRun.Play(GameRun.NewSave(), "wait 0.3\nshow Canvas/allMoney\nshow Canvas/buyG/buy1Btn\nshow Canvas/lvTxt\nshow Canvas/panels/signUI");
            Assert.Contains("allMoney/txt \"500\"", output);
            Assert.Contains("buy1Txt \"100\"", output);
            Assert.Contains("lvTxt \"1\"", output);
            Assert.Contains("[show] Canvas/panels/signUI active=True", output);
            Assert.Contains("Guide1", output);
        }
    }
}
