using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static ScaryHouse.Tests.GameScript;

namespace ScaryHouse.Tests
{
    // The jobs reached from the title (JOBS.md J1, J2, J12-J17), each through the real Game1 and the pad.
    public class TitleJobTests
    {
        [Fact]
        public void J1_StartShowsTheLogoThenLoadsThenTheTitle() => Child.Run(() => {
            var states = new List<Game1.GameState>();
            IEnumerable<object> Script()
            {
                yield return Until("the title", () => {
                    if (states.Count == 0 || states[^1] != Game1.gameState) states.Add(Game1.gameState);
                    return TitleState == "title";
                });
            }
            GameScript.Run(Script());
            Assert.Equal(new[] { Game1.GameState.logoScreen, Game1.GameState.loadingContent, Game1.GameState.title }, states);
            Assert.NotNull(Game1.gameplay);
        });
    }
}
