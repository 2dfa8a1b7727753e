/*
 * Classic-mode pause panel that saves the current star matrix to the account before the base quit
 * behaviour runs.
 */
namespace Zenmera.PopStars
{
    using UnityEngine;
    using ZenmeRa.Resource;

    public class ClassicPauseViewController : PauseViewController
    {
        public override void OnClickQuitButton()
        {
            AccountManager.Instance.SaveClassicMatrix(playController.starManager.CurrentMatrix());
            base.OnClickQuitButton();
        }
    }
}
