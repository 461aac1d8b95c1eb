using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ScorePopup : PopupBase
{
    string recordKey = "TopScore";
    [SerializeField]
    private Text _recordScore;//the text we will update for high score
    [SerializeField]
    private Text _curScore;//the current game score
    [SerializeField]
    private Button _maskButton;//closes when tapping outside the popup
    [SerializeField]
    private Button _OkButton;//player response for saying okay to score
    private int _record;
    private int _curScoreInit;
    protected override void OnShow() {
        base.OnShow();
        // Listeners are added only after the open tween ends, so taps during it do nothing.
        _maskButton.onClick.AddListener(ClosePopup);
        _OkButton.onClick.AddListener(ClosePopup);
    }
    /// <summary>
    /// This private method hides the base ClosePopup, so both buttons load the Start scene instead
    /// of playing the close tween.
    /// </summary>
    void ClosePopup() {
        SceneManager.LoadScene("Start");
    }
    //logic for setting score
    public void SetCurScore(int score) {
        //figure out highscore and set our text on popup
        _record = PlayerPrefs.GetInt(recordKey);
        // GetInt returns 0 when no record is saved. The text shows the old record even when it is
        // beaten.
        _recordScore.text = string.Format("Record:{0}", _record);
        //update current score too
        _curScoreInit = score;
        _curScore.text = _curScoreInit.ToString();
        //check for new record
        if (_record < _curScoreInit) {
            PlayerPrefs.SetInt(recordKey, _curScoreInit);
        }
    }
}
