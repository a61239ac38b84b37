using System.Linq;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Rules that rest on values the first commit named in two ways (line types, answers).
    [Collection("Engine")]
    public class MismatchRuleTests
    {
        // One interrogation as InterrogationController plays it: the question comes from the NPCLine
        // rows, Jake's good-cop answer is GoodCopFinn + 1, a right answer gets the CorrectReply and
        // the next tier's question, and picking the same hero twice plays the out-of-turn lines.
        [Fact]
        public void InterrogationTurnPlaysTheRowsOfItsLineTypes()
        {
            Engine.Reset();
            var dialog = ScriptableObject.CreateInstance<InterrogationDialog>();
            dialog.Load(1);
            dialog.SetCurrentTier(0);

            var start = dialog.GetDialog(InterrogationLineType.None, InterrogationLineType.None, true, false);
            Assert.Equal(new[] { "TID_Interrogation_01_T1_NPCLine_1" }, start.Select(n => n.dialog.text));
            Assert.Equal(InterrogationAnswer.GoodCop, dialog.GetExpectedAnswer());

            InterrogationLineType answer = InterrogationLineType.GoodCopFinn;
            ++answer;
            var turn = dialog.GetDialog(answer, InterrogationLineType.CorrectReply, true, true);
            Assert.Equal(new[] { "TID_Interrogation_01_T1_GoodCopJake_1", "TID_Interrogation_01_T1_CorrectReply_1", "TID_Interrogation_01_T2_NPCLine_1" },
                turn.Select(n => n.dialog.text));
            Assert.Equal(InterrogationAnswer.BadCop, dialog.GetExpectedAnswer());

            var repeat = dialog.GetDialog(InterrogationLineType.RepeatJake, InterrogationLineType.RepeatNPC, false, false);
            Assert.Equal(new[] { "TID_Interrogation_01_OutOfTurnJake_1", "TID_Interrogation_01_OutOfTurnNPC_1" }, repeat.Select(n => n.dialog.text));
        }
    }
}
