/*
 * A Dialog-type tree node asset, created from the editor's asset menu, that carries an author,
 * text and a correct-choice flag.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Interrogation/Dialog Tree Node")]
    public class InterrogationDialogTreeNode : InterrogationTreeNode
    {
        public string author;
        public string text;
        public bool correctChoice;

        public InterrogationDialogTreeNode() : base(InterrogationNodeType.Dialog)
        {
        }
    }
}
