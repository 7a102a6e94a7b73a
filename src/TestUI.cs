/*
 * Test panel: Awake hands its Text to GameDatas.T_Txt, and the buttons trigger a win or a
 * vibration built from five typed numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUI : MonoBehaviour
{
  public Text mTxt;
  private int arg1, arg2, arg3, arg4;
  private int arg5;

  void Awake() {
    GameDatas.T_Txt = mTxt;
  }

  public void ClickWinGame() {
    GameFacade.Instance.WinGame();
  }

  public void OnEndEditKeyI1(string str) {
    arg1 = int.Parse(str);
  }

  public void OnEndEditKeyI2(string str) {
    arg2 = int.Parse(str);
  }

  public void OnEndEditKeyI3(string str) {
    arg3 = int.Parse(str);
  }

  public void OnEndEditKeyI4(string str) {
    arg4 = int.Parse(str);
  }

  public void OnEndEditKeyI5(string str) {
    arg5 = int.Parse(str);
  }

  public void ClickShake() {
    // Inputs one to four form the shake pattern and input five goes to PlayShake. int.Parse throws
    // on non-numeric text.
    long[] shakePattern = { arg1, arg2, arg3, arg4 };
    GameFacade.Instance.shakePattern = shakePattern;
    GameFacade.Instance.PlayShake(arg5);
  }
}
