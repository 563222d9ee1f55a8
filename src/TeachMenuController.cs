/*
 * Runs a four-page tutorial, each page replaying a scripted DOTween sequence. ShowPage1 to
 * ShowPage4 color the page dots, activate one page and start its sequence; pages 2 to 4 first call
 * PageClear, which pauses every DOTween tween and cancels pending restarts. Each page moves
 * forward through public step methods that are not called within this class, and each step
 * restarts the next tweens and toggles objects. Pages 1 and 4 loop through a delayed Invoke, and
 * page 2 loops at once when Page2Stage3Complete calls Page2Restart.
 */
using UnityEngine;
using DG.Tweening;

public class TeachMenuController : MonoBehaviour
{
    public GameObject page1;
    public GameObject page2;
    public GameObject page3;
    public GameObject page4;

    public DOTweenAnimation page1Player;
    public DOTweenAnimation page1UpTrailer;
    public DOTweenAnimation page1RightTrailer;
    public DOTweenAnimation page1DownTrailer;
    public DOTweenAnimation page1Hand;
    public DOTweenAnimation page1DeltaPoly;
    public DOTweenAnimation page1LevelUpText;
    public DOTweenAnimation page1Fragment1Tween;
    public DOTweenAnimation page1Fragment2Tween;
    public DOTweenAnimation page1EnemyTween;
    public UnityEngine.UI.Text page1InfoText;
    public UnityEngine.UI.Text page1FragmentNum;
    public RectTransform page1Fragment1;
    public RectTransform page1Fragment2;
    public RectTransform page1Enemy;
    /// <summary>
    /// These start positions are captured in Awake so that each page-1 loop can put the moved
    /// fragments and enemy back.
    /// </summary>
    private Vector2 page1Fragment1OriPos;
    private Vector2 page1Fragment2OriPos;
    private Vector2 page1EnemyOriPos;


    public DOTweenAnimation page2Player;
    public DOTweenAnimation page2Uptrailer;
    public DOTweenAnimation page2RightTrailer;
    public DOTweenAnimation page2DeltaPoly;
    public GameObject page2SpotPoly;

    public DOTweenAnimation page4SuperModeButton;
    public DOTweenAnimation page4Player;
    public DOTweenAnimation page4Hand;
    public DOTweenAnimation page4EnemyTween;
    public RectTransform page4PlayerTrans;
    public GameObject page4EnergyBar;
    public GameObject page4PlayerSuperBubble;
    public UnityEngine.UI.Text page4FragmentNum;
    private Vector2 page4PlayerOriPos;

    public UnityEngine.UI.Image page1Dot;
    public UnityEngine.UI.Image page2Dot;
    public UnityEngine.UI.Image page3Dot;
    public UnityEngine.UI.Image page4Dot;
    public Color selectedColor;
    public Color unSelectedColor;

    void Awake()
    {
        page1Fragment1OriPos = page1Fragment1.anchoredPosition;
        page1Fragment2OriPos = page1Fragment2.anchoredPosition;
        page1EnemyOriPos = page1Enemy.anchoredPosition;
    }

    /// <summary>
    /// Does not call PageClear, unlike the other pages, so tweens and pending invokes from another
    /// page are left as they are.
    /// </summary>
    public void ShowPage1()
    {
        page1Dot.color = selectedColor;
        page2Dot.color = unSelectedColor;
        page3Dot.color = unSelectedColor;
        page4Dot.color = unSelectedColor;

        page1.SetActive(true);
        page2.SetActive(false);
        page3.SetActive(false);
        page4.SetActive(false);

        Page1PlayUpMoving();
    }

    public void ShowPage2()
    {
        PageClear();

        page1Dot.color = unSelectedColor;
        page2Dot.color = selectedColor;
        page3Dot.color = unSelectedColor;
        page4Dot.color = unSelectedColor;

        page1.SetActive(false);
        page2.SetActive(true);
        page3.SetActive(false);
        page4.SetActive(false);

        Page2Restart();
    }

    /// <summary>
    /// Page 3 starts no sequence; it only swaps the dots and the active page.
    /// </summary>
    public void ShowPage3()
    {
        PageClear();

        page1Dot.color = unSelectedColor;
        page2Dot.color = unSelectedColor;
        page3Dot.color = selectedColor;
        page4Dot.color = unSelectedColor;

        page1.SetActive(false);
        page2.SetActive(false);
        page3.SetActive(true);
        page4.SetActive(false);
    }

    public void ShowPage4()
    {
        PageClear();

        page1Dot.color = unSelectedColor;
        page2Dot.color = unSelectedColor;
        page3Dot.color = unSelectedColor;
        page4Dot.color = selectedColor;

        page1.SetActive(false);
        page2.SetActive(false);
        page3.SetActive(false);
        page4.SetActive(true);

        Page4Restart();
    }

    public void PageClear()
    {
        // Pauses all tweens in DOTween, not just this menu's. The restart methods use DORestart,
        // which replays paused tweens from their start.
        DOTween.PauseAll();
        // Cancels by method name the one-second page-1 loop and the two-second page-4 loop so they
        // cannot fire on another page.
        CancelInvoke("Page1PlayUpMoving");
        CancelInvoke("Page4Restart");
    }

    /// <summary>
    /// First step of page 1 and also its loop point. Puts the fragments and enemy back at their
    /// start positions, resets the counter and hides the later-step objects, then restarts player
    /// tween id "0" and the up trailer.
    /// </summary>
    public void Page1PlayUpMoving()
    {

        page1LevelUpText.gameObject.SetActive(false);
        page1Fragment1.anchoredPosition = page1Fragment1OriPos;
        page1Fragment1.gameObject.SetActive(true);
        page1Fragment2.anchoredPosition = page1Fragment2OriPos;
        page1Fragment2.gameObject.SetActive(true);
        page1Enemy.anchoredPosition = page1EnemyOriPos;
        page1Enemy.gameObject.SetActive(true);
        // The counter reads 40 at the start and is set to 55 in Page1ShowLevelUp.
        page1FragmentNum.text = "40";


        page1DeltaPoly.gameObject.SetActive(false);
        page1RightTrailer.gameObject.SetActive(false);
        page1DownTrailer.gameObject.SetActive(false);
        page1Player.gameObject.SetActive(true);
        page1Player.DORestartById("0");

        page1UpTrailer.gameObject.SetActive(true);
        page1UpTrailer.DORestart();
    }

    /// <summary>
    /// The ids on page1Player follow the steps (up "0", right "1", down "2"), and page1Hand uses
    /// "0" here and "1" on the next step.
    /// </summary>
    public void Page1PlayRightMoving()
    {
        page1Hand.gameObject.SetActive(true);
        page1Hand.DORestartById("0");
        page1Player.DORestartById("1");

        page1RightTrailer.gameObject.SetActive(true);
        page1RightTrailer.DORestart();
    }

    public void Page1PlayDownMoving()
    {
        page1Hand.DORestartById("1");
        page1Player.DORestartById("2");

        page1DownTrailer.gameObject.SetActive(true);
        page1DownTrailer.DORestart();
    }

    /// <summary>
    /// Hides the trailers and the hand, then shows the filled triangle and plays the fragment and
    /// enemy tweens.
    /// </summary>
    public void Page1DisplayDeltaPoly()
    {
        page1UpTrailer.gameObject.SetActive(false);
        page1RightTrailer.gameObject.SetActive(false);
        page1DownTrailer.gameObject.SetActive(false);
        page1Hand.gameObject.SetActive(false);

        page1DeltaPoly.gameObject.SetActive(true);
        page1DeltaPoly.DORestart();
        page1Fragment1Tween.DORestart();
        page1Fragment2Tween.DORestart();
        page1EnemyTween.DORestart();
    }

    /// <summary>
    /// Hides the fragments and the enemy while the counter changes, so the next loop must
    /// re-activate them, which Page1PlayUpMoving does.
    /// </summary>
    public void Page1ShowLevelUp()
    {
        page1FragmentNum.text = "55";
        page1Fragment1.gameObject.SetActive(false);
        page1Fragment2.gameObject.SetActive(false);
        page1Enemy.gameObject.SetActive(false);
        page1LevelUpText.gameObject.SetActive(true);
        page1LevelUpText.DORestart();
    }

    /// <summary>
    /// Schedules the return to the first step after one second; PageClear cancels it if the page
    /// changes first.
    /// </summary>
    public void Page1RestartInOneSecond()
    {
        Debug.Log("Page1RestartInOneSecond");
        Invoke("Page1PlayUpMoving", 1f);
    }

    void Page2Clear()
    {
        page2DeltaPoly.gameObject.SetActive(false);
        page2Player.gameObject.SetActive(false);
        page2Uptrailer.gameObject.SetActive(false);
        page2RightTrailer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loop start for page 2: shows the spot polygon, hides the delta polygon and the right
    /// trailer, then restarts player id "0" with the up trailer.
    /// </summary>
    public void Page2Restart()
    {
        page2RightTrailer.gameObject.SetActive(false);
        page2SpotPoly.SetActive(true);
        page2DeltaPoly.gameObject.SetActive(false);
        page2Uptrailer.gameObject.SetActive(true);
        page2Player.gameObject.SetActive(true);
        page2Player.DORestartById("0");
        page2Uptrailer.DORestart();
    }

    /// <summary>
    /// Swaps the spot polygon for the delta polygon, then moves the player on tween id "1".
    /// </summary>
    public void Page2Stage1Complete()
    {
        page2SpotPoly.SetActive(false);
        page2DeltaPoly.gameObject.SetActive(true);
        page2DeltaPoly.DORestart();
        page2Player.DORestartById("1");
    }

    /// <summary>
    /// Moves the player on tween id "2" and shows the right trailer.
    /// </summary>
    public void Page2Stage2Complete()
    {
        page2Player.DORestartById("2");
        page2RightTrailer.gameObject.SetActive(true);
        page2RightTrailer.DORestart();
    }

    /// <summary>
    /// Hides what stages 1 and 2 turned on, then restarts the cycle immediately with no delay,
    /// unlike pages 1 and 4.
    /// </summary>
    public void Page2Stage3Complete()
    {
        page2Uptrailer.gameObject.SetActive(false);
        page2RightTrailer.gameObject.SetActive(false);
        page2DeltaPoly.gameObject.SetActive(false);

        Page2Restart();
    }


    /// <summary>
    /// Resets page 4: counter to 20, enemy shown, hand and super bubble hidden, energy bar shown,
    /// then player and enemy on tween id "0" and the super-mode button tween.
    /// </summary>
    public void Page4Restart()
    {
        page4FragmentNum.text = "20";
        page4EnemyTween.gameObject.SetActive(true);
        page4Player.DORestartById("0");
        page4EnemyTween.DORestartById("0");
        page4Hand.gameObject.SetActive(false);

        page4PlayerSuperBubble.SetActive(false);
        page4EnergyBar.SetActive(true);
        page4SuperModeButton.DORestart();
    }

    public void Page4PlayHandTouch()
    {
        page4Hand.gameObject.SetActive(true);
        page4Hand.DORestart();
    }

    /// <summary>
    /// Swaps the energy bar and the hand for the super bubble without starting any tween.
    /// </summary>
    public void Page4PlayerEnterSuperMode()
    {
        page4PlayerSuperBubble.SetActive(true);
        page4Hand.gameObject.SetActive(false);
        page4EnergyBar.SetActive(false);
    }

    /// <summary>
    /// Enemy tween id "1" plays the defeat motion; the enemy is hidden later, in Page4ShowResult.
    /// </summary>
    public void Page4KillEnemy()
    {
        page4EnemyTween.DORestartById("1");
    }

    /// <summary>
    /// The counter goes from 20 to 30 as the enemy disappears. After two seconds Page4Restart loops
    /// the page unless PageClear cancels it first.
    /// </summary>
    public void Page4ShowResult()
    {
        page4FragmentNum.text = "30";
        page4EnemyTween.gameObject.SetActive(false);

        Invoke("Page4Restart", 2f);
    }
}
