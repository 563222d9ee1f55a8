/*
 * Drives the game's Unity UI layer. It lays out and slides the menu panels, shows the settings
 * stored in GameDatas on toggle images, and turns button presses into calls on the GameManager
 * singleton and its play, level, sound and purchase controllers. Start sizes each panel from the
 * canvas rect and parks the slide-in panels off screen, so later DOTween moves only target 0 or
 * that saved position. A round goes from the start button, or the tutorial on first play, through
 * a reset sequence to the tap-to-start button. During play, Update refreshes the counters each
 * frame while the controllers push energy and effect values into the HUD methods. On death the
 * extra-life prompt counts down and offers credits or a rewarded Unity Ads video, and both ad
 * paths end in HandleShowResult, which branches on the current game state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Its RectTransform size is read once in Start, and every panel size and off-screen position
    /// comes from it.
    /// </summary>
    public Canvas currentCanvas;
    public RectTransform mainMenu;
    public RectTransform gameoverMenu;
    public RectTransform shopMenu;
    public RectTransform helpMenu;
    public RectTransform tutorMenu;
    public RectTransform infoMenu;
    public RectTransform optionMenu;
    public RectTransform askExtraLifeMenu;
    
    public GameObject hudMenu;
    public ETCDPad controlButtons;
    public Image transparentBG;
    public GameObject tapToStartButton;
    public Text fragmentCounterText;


    /// <summary>
    /// The two transition doors start diagonally off screen and meet at the centre to cover the
    /// level change.
    /// </summary>
    public RectTransform leftTransitionDoor;
    public RectTransform rightTransitionDoor;


    public Slider fragmentProgress;
    public Text hudFragmentNumText;
    public Text hudEnemyNumText;
    public Text hudGoldNumText;


    public Text gameOverEnergyNumText;
    public Text gameOverEnemyNumText;
    public Text gameOverGoldNumText;

    public Text gameOverEnergyScoreText;
    public Text gameOverEnemyScoreText;
    public Text gameOverAreaScoreText;
    public Text gameOverGoldScoreText;
    public Text gameOverTotalScoreText;

    public Text gameOverNewRecordText;
    public Text gameOverOldRecordText;
    public Text gameOverTotalCreditNumText;

    public GameObject gameOverEarnCreditButton;


    public GameObject gameOverOldRecord;
    /// <summary>
    /// When a score beats the stored best, this tween is restarted; the home and restart buttons
    /// pause it.
    /// </summary>
    public DOTweenAnimation gameOverNewRecord;

    public Text askExtraLifeTimerText;

    /// <summary>
    /// Indexed by shop item id, which is also the model id kept in GameDatas.selectedModelID, so
    /// the array order must match those ids.
    /// </summary>
    public ShopItem[] shopItems;

    public Text shopCreditNumText;

    public TeachMenuController helpMenuController;
    public TeachMenuController tutorMenuController;

    public Image soundOnImage;
    public Image soundOffImage;
    public Image musicOnImage;
    public Image musicOffImage;


    /// <summary>
    /// Start and the control mode buttons keep exactly one of these three markers active, matching
    /// GameDatas.controlMode 0, 1 or 2.
    /// </summary>
    public GameObject controlModeSelecter0;
    public GameObject controlModeSelecter1;
    public GameObject controlModeSelecter2;



    public GameObject removeAdsText;
    public GameObject adsRemoveDoneText;

    public GameObject shopBackToMainMenu;
    public GameObject shopBackToGameOver;

    public SettingButton settingButton;
    /// <summary>
    /// Used as a half-transparent overlay that blocks raycasts while it is enabled, so taps do not
    /// reach the UI beneath it.
    /// </summary>
    public CanvasGroup fadeScreen;


    public GameObject superModeButton;
    public GameObject energyBar;
    /// <summary>
    /// The energy bar is drawn two ways at once: UpdateAreaInfo sets this RectTransform's height
    /// and the Image fill below to the same ratio.
    /// </summary>
    public RectTransform energyBarFill;
    public Image energyBarFill1;
    public DOTweenAnimation doubleEffectIconAnim;
    public DOTweenAnimation slowEffectIconAnim;
    public DOTweenAnimation magnetEffectIconAnim;
    public DOTweenAnimation addLivesEffectIconAnim;

    public Text addLiveEffectNumText;
    public Image slowEffectIconBG;
    public Image magnetEffectIconBG;
    public Image doubleEffectIconBG;

    /// <summary>
    /// Off-screen Y that the game-over panel slides out to and back from; set in Start to 1.5 times
    /// the canvas height.
    /// </summary>
    private float gameOverOriPos = 0;
    /// <summary>
    /// The same off-screen Y is reused for the help, info and option panels, not only the shop.
    /// </summary>
    private float shopMenuOriPos = 0;
    private float canvasHeight;
    private float canvasWidth;
    private SoundManager soundManager;

    /// <summary>
    /// Seconds left on the extra-life prompt; AskExtraLifeTimer counts it down until it drops below
    /// zero.
    /// </summary>
    private int askExtraLifeTimerCounter = 0;


    /// <summary>
    /// The sound manager is fetched here, so every button handler that plays a click relies on
    /// Start having run first.
    /// </summary>
    private void Start()
    {
        soundManager = GameManager.instance.soundManager;

        // Reading the canvas rect here means panel sizes follow the current screen; they are not
        // updated if the canvas resizes later.
        canvasHeight = currentCanvas.transform.GetComponent<RectTransform>().rect.height;
        canvasWidth = currentCanvas.transform.GetComponent<RectTransform>().rect.width;

        mainMenu.sizeDelta = new Vector2(canvasWidth, canvasHeight);

        // Half a canvas height above the top edge hides the panel fully. For a 1920-high canvas
        // the panel waits at Y 2880 and slides to 0 to appear.
        gameOverOriPos = canvasHeight * 1.5f;
        gameoverMenu.anchoredPosition = new Vector2(0, gameOverOriPos);
        // The extra 100 units of height leave margin so the panel edges stay hidden while it
        // overshoots or tweens.
        gameoverMenu.sizeDelta = new Vector2(gameoverMenu.sizeDelta.x, canvasHeight + 100);

        shopMenuOriPos = canvasHeight * 1.5f;
        shopMenu.anchoredPosition = new Vector2(0, shopMenuOriPos);
        shopMenu.sizeDelta = new Vector2(canvasWidth + 100, canvasHeight + 100);

        helpMenu.anchoredPosition = new Vector2(0, shopMenuOriPos);
        helpMenu.sizeDelta = new Vector2(canvasWidth + 100, canvasHeight + 100);
        helpMenu.gameObject.SetActive(false);


        // The tutorial enters sideways instead: for a 1080-wide canvas it waits at X -1280, then
        // OnStartPlayButtonPressed slides it to 0 and OnTutorCloseButtonPressed slides it back.
        tutorMenu.anchoredPosition = new Vector2(-canvasWidth - 200, 0);
        tutorMenu.sizeDelta = new Vector2(canvasWidth + 100, canvasHeight + 100);
        tutorMenu.gameObject.SetActive(false);


        infoMenu.anchoredPosition = new Vector2(0, shopMenuOriPos);
        infoMenu.sizeDelta = new Vector2(canvasWidth + 100, canvasHeight + 100);
        infoMenu.gameObject.SetActive(false);



        optionMenu.anchoredPosition = new Vector2(0, shopMenuOriPos);
        optionMenu.sizeDelta = new Vector2(canvasWidth + 100, canvasHeight + 100);
        optionMenu.gameObject.SetActive(false);


        // The following blocks bring each toggle's images in line with the loaded settings before
        // the main menu is shown.
        if (GameDatas.soundFXSetting == 0)
        {
            soundOffImage.gameObject.SetActive(true);
            soundOnImage.gameObject.SetActive(false);
        }
        else
        {
            soundOffImage.gameObject.SetActive(false);
            soundOnImage.gameObject.SetActive(true);
        }



        if (GameDatas.musicSetting == 0)
        {
            musicOffImage.gameObject.SetActive(true);
        }
        else
        {
            musicOffImage.gameObject.SetActive(false);
            musicOnImage.gameObject.SetActive(true);
        }


        // A controlMode other than 0, 1 or 2 matches no branch and leaves the markers as they were
        // in the scene.
        if (GameDatas.controlMode == 0)
        {
            controlModeSelecter0.SetActive(true);
            controlModeSelecter1.SetActive(false);
            controlModeSelecter2.SetActive(false);
        }
        else if (GameDatas.controlMode == 1)
        {
            controlModeSelecter0.SetActive(false);
            controlModeSelecter1.SetActive(true);
            controlModeSelecter2.SetActive(false);
        }
        else if (GameDatas.controlMode == 2)
        {
            controlModeSelecter0.SetActive(false);
            controlModeSelecter1.SetActive(false);
            controlModeSelecter2.SetActive(true);
        }


        if (GameDatas.adsStatus == 0)
        {
            removeAdsText.SetActive(true);
            adsRemoveDoneText.SetActive(false);
        }
        else
        {
            removeAdsText.SetActive(false);
            adsRemoveDoneText.SetActive(true);
        }

        // Runs last so the main menu opens only after all panels are positioned and hidden.
        ShowMainMenu();
    }



    /// <summary>
    /// Refreshes the HUD counters every frame. Pressing G jumps straight to the next level.
    /// </summary>
    private void Update()
    {
        UpdateHudInfo();

        if (Input.GetKeyDown(KeyCode.G))
        {
            GameManager.instance.levelController.EnterNextLevel();
        }
    }

    /// <summary>
    /// Slides the game-over panel away, briefly flashes the backdrop to opaque and fades it out,
    /// then hides the HUD and the pad.
    /// </summary>
    public void ShowMainMenu()
    {
        gameoverMenu.DOAnchorPosY(gameOverOriPos, 1);

        // The backdrop fades to full over 0.2 s and then to clear over 0.6 s. It is deactivated
        // only in the inner callback, so it covers the screen until the fade ends.
        transparentBG.DOFade(1, 0.2f).OnComplete(delegate ()
        {
            transparentBG.DOFade(0, 0.6f).OnComplete(delegate ()
            {
                transparentBG.gameObject.SetActive(false);
            });
        });

        hudMenu.SetActive(false);

        HideControllers();

        mainMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts a three-second countdown, shown as 3, 2, 1, 0, with a dimmed backdrop behind the
    /// prompt.
    /// </summary>
    public void ShowAskExtraLifeMenu()
    {
        askExtraLifeTimerCounter = 3;
        askExtraLifeTimerText.text = "3";

        transparentBG.gameObject.SetActive(true);
        transparentBG.DOFade(0.5f, 1);

        askExtraLifeMenu.gameObject.SetActive(true);

        // The first tick fires one second later. Each tick schedules the next one, so only
        // CancelInvoke stops the chain.
        Invoke("AskExtraLifeTimer", 1);
    }

    /// <summary>
    /// From 3 the ticks show 2, 1 and 0. The next tick takes the counter to -1, hides the prompt
    /// and ends the round, about four seconds after the prompt opened. If an ad for a life is
    /// already playing, HandleShowResult decides the outcome instead.
    /// </summary>
    private void AskExtraLifeTimer()
    {
        askExtraLifeTimerCounter -= 1;
        if (askExtraLifeTimerCounter < 0)
        {
            askExtraLifeMenu.gameObject.SetActive(false);

            if (GameManager.instance.gameState == GameState.WatchAdsForLife)
            {
                CancelInvoke("AskExtraLifeTimer");
            }
            else
            {
                GameManager.instance.playController.OnGameOver();
            }
        }
        else
        {
            askExtraLifeTimerText.text = askExtraLifeTimerCounter.ToString();
            Invoke("AskExtraLifeTimer", 1);
        }
    }

    /// <summary>
    /// Closing the prompt always cancels the pending tick. It ends the round unless an ad for a
    /// life is in progress.
    /// </summary>
    public void OnCloseAskExtraLifeMenuButtonPressed()
    {

        askExtraLifeMenu.gameObject.SetActive(false);

        if (GameManager.instance.gameState == GameState.WatchAdsForLife)
        {
            CancelInvoke("AskExtraLifeTimer");
        }
        else
        {
            CancelInvoke("AskExtraLifeTimer");
            GameManager.instance.playController.OnGameOver();
        }


       
    }

    /// <summary>
    /// Costs 50 credits. With fewer credits nothing happens apart from the click, and the countdown
    /// keeps running.
    /// </summary>
    public void OnAskExtraLifeCreditButtonPressed()
    {
        soundManager.PlayButtonFX();

        if (GameDatas.creditNum >= 50)
        {

            // The timer must be cancelled before reviving, otherwise a later tick could still hide
            // the prompt and call OnGameOver.
            CancelInvoke("AskExtraLifeTimer");


            GameDatas.creditNum -= 50;
            GameManager.instance.levelController.DoRelifeGameWithAsk();
            askExtraLifeMenu.gameObject.SetActive(false);

            transparentBG.DOFade(1, 0.2f).OnComplete(delegate ()
            {
                transparentBG.DOFade(0, 0.6f).OnComplete(delegate ()
                {
                    transparentBG.gameObject.SetActive(false);
                });
            });
        } 
    }

    /// <summary>
    /// The state is switched to WatchAdsForLife before the ad is shown, because both the timer and
    /// HandleShowResult read this state to tell a revive ad from a credit ad.
    /// </summary>
    public void OnAskExtraLifeAdsButtonPressed()
    {
        CancelInvoke("AskExtraLifeTimer");

        GameManager.instance.SetGameState(GameState.WatchAdsForLife);

        askExtraLifeMenu.gameObject.SetActive(false);

        transparentBG.DOFade(1, 0.2f).OnComplete(delegate ()
        {
            transparentBG.DOFade(0, 0.6f).OnComplete(delegate ()
            {
                transparentBG.gameObject.SetActive(false);
            });
        });



        // Music is paused only when the player has it on; HandleShowResult starts it again under
        // the same check.
        if (GameDatas.musicSetting == 1)
        {
            soundManager.StopBGMusic();
        }

        ShowOptions op = new ShowOptions();
        op.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", op);
    }


    /// <summary>
    /// Shows banner ads and fills in the score breakdown at once, but the panel itself slides in
    /// 0.8 s later through ShowGameOverMenuLater.
    /// </summary>
    public void ShowGameOverMenu()
    {
        GameManager.instance.ShowBannerAds();

        HideControllers();

        // Fragments count 1 point each, enemies 15 and gold 5. For example, 40 fragments, 3
        // enemies and 2 gold give 40 + 45 + 10 = 95.
        int totalScore = GameManager.instance.totalFragmentNum + (GameManager.instance.totalEnemyNum * 15) + GameManager.instance.totalRoundGoldNum * 5;

        gameOverEnergyNumText.text = GameManager.instance.totalFragmentNum.ToString();
        gameOverEnemyNumText.text = GameManager.instance.totalEnemyNum.ToString();
        gameOverGoldNumText.text = GameManager.instance.totalRoundGoldNum.ToString();

        gameOverEnergyScoreText.text = GameManager.instance.totalFragmentNum.ToString();
        gameOverEnemyScoreText.text = (GameManager.instance.totalEnemyNum * 15).ToString();
        gameOverGoldScoreText.text = (GameManager.instance.totalRoundGoldNum * 5).ToString();
        gameOverTotalScoreText.text = totalScore.ToString();
        gameOverTotalCreditNumText.text = GameDatas.creditNum.ToString();

        // A tie with the best record counts as not new and shows the old record.
        if (totalScore > GameDatas.bestNormalRecord)
        {
            gameOverNewRecordText.text = totalScore.ToString();
            gameOverNewRecord.gameObject.SetActive(true);
            gameOverOldRecord.SetActive(false);
            gameOverNewRecord.DORestart();
        }
        else
        {
            gameOverNewRecord.gameObject.SetActive(false);
            gameOverOldRecord.SetActive(true);
            gameOverOldRecordText.text = GameDatas.bestNormalRecord.ToString();
        }

        // The score is handed on to GameManager here; whether the stored best record changes
        // depends on that call, not on this class.
        GameManager.instance.UpdateGameCenterData(totalScore);
        GameManager.instance.RegisterGameOverBefore();
        Invoke("ShowGameOverMenuLater", 0.8f);
    }

    /// <summary>
    /// Dims the backdrop to half over one second and slides the game-over panel down to Y 0 at the
    /// same time.
    /// </summary>
    private void ShowGameOverMenuLater()
    {
        transparentBG.gameObject.SetActive(true);
        transparentBG.DOFade(0.5f, 1);
        gameoverMenu.DOAnchorPosY(0, 1);
    }

    /// <summary>
    /// On first play, while teachingStatus is 0, the tutorial opens instead of a round.
    /// OnTutorCloseButtonPressed later runs the same start sequence.
    /// </summary>
    public void OnStartPlayButtonPressed()
    {
        soundManager.PlayButtonFX();

        GameManager.instance.HideBannerAds();

        if (GameDatas.teachingStatus == 0)
        {
            GameManager.instance.SetGameState(GameState.Teaching);
            mainMenu.transform.DOScale(0, 0.5f).OnComplete(delegate() 
            {
                mainMenu.gameObject.SetActive(false);
            });
            tutorMenuController.gameObject.SetActive(true);
            tutorMenu.DOAnchorPosX(0, 0.5f);
            tutorMenuController.ShowPage1();
        }
        else
        {
            
            mainMenu.transform.DOScale(0, 0.5f).OnComplete(delegate ()
            {
                mainMenu.gameObject.SetActive(false);
            });
            hudMenu.SetActive(true);

            ResetHudEnergyBar();
            ShowControllers();

            // This reset order is repeated in the restart and tutorial-close handlers. The
            // managers are cleared before the state becomes ReadyToPlaying and the level is
            // rebuilt.
            GameManager.instance.Reset();
            GameManager.instance.playController.Reset();
            GameManager.instance.playController.ResetForRestart();
            GameManager.instance.SetGameState(GameState.ReadyToPlaying);
            GameManager.instance.levelController.RestartGame();
            // Play does not begin until the tap button is pressed and
            // OnTapToBeginPlayingButtonPressed switches the state to Playing.
            tapToStartButton.SetActive(true);
        } 
    }

    /// <summary>
    /// Empties both forms of the energy bar (height 0, fill 0) and hides the super mode button
    /// until UpdateAreaInfo reaches 75 again.
    /// </summary>
    public void ResetHudEnergyBar()
    {
        superModeButton.SetActive(false);
        energyBar.SetActive(true);
        energyBarFill.sizeDelta = new Vector2(128, 0);
        energyBarFill1.fillAmount = 0f;
    }

    /// <summary>
    /// Restarts from the game-over screen with the same reset sequence as a new game. The energy
    /// bar lines below repeat ResetHudEnergyBar inline.
    /// </summary>
    public void OnRestartButtonPressed()
    {
        soundManager.PlayButtonFX();

        GameManager.instance.HideBannerAds();

        gameOverNewRecord.DOPause();
        gameoverMenu.DOAnchorPosY(gameOverOriPos, 1);

        transparentBG.DOFade(1, 0.2f).OnComplete(delegate ()
        {
            transparentBG.DOFade(0, 0.6f).OnComplete(delegate ()
            {
                transparentBG.gameObject.SetActive(false);
            });
        });

        GameManager.instance.Reset();
        GameManager.instance.playController.Reset();
        GameManager.instance.playController.ResetForRestart();
        GameManager.instance.SetGameState(GameState.ReadyToPlaying);
        GameManager.instance.levelController.RestartGame();

        superModeButton.SetActive(false);
        energyBar.SetActive(true);
        energyBarFill.sizeDelta = new Vector2(128, 0);
        energyBarFill1.fillAmount = 0f;
        tapToStartButton.SetActive(true);

        ShowControllers();
    }

    /// <summary>
    /// Opens the shop from the main menu. Only the back button that returns to the main menu is
    /// enabled, so the shop knows where to go back to.
    /// </summary>
    public void OnShopMenuButtonPressed()
    {
        soundManager.PlayButtonFX();

        shopMenu.gameObject.SetActive(true);
        shopBackToMainMenu.SetActive(true);
        shopBackToGameOver.SetActive(false);
        shopCreditNumText.text = GameDatas.creditNum.ToString();

        mainMenu.transform.DOScale(0, 0.5f).OnComplete(delegate ()
        {
            mainMenu.gameObject.SetActive(false);
        });
        shopMenu.DOAnchorPosY(0, 0.5f);
    }

    /// <summary>
    /// The game-over panel is only deactivated, not moved, so going back just reactivates it where
    /// it was.
    /// </summary>
    public void OnGameOverShopMenuButtonPressed()
    {
        soundManager.PlayButtonFX();

        shopMenu.gameObject.SetActive(true);
        shopBackToMainMenu.SetActive(false);
        shopBackToGameOver.SetActive(true);
        shopCreditNumText.text = GameDatas.creditNum.ToString();

        gameoverMenu.gameObject.SetActive(false);
        shopMenu.DOAnchorPosY(0, 0.5f);
    }

    public void OnShopBackToGameOverButtonPressed()
    {
        soundManager.PlayButtonFX();

        gameoverMenu.gameObject.SetActive(true);
        shopMenu.DOAnchorPosY(shopMenuOriPos, 0.5f).OnComplete(delegate ()
        {
            shopMenu.gameObject.SetActive(false);
        });
        
    }

    public void OnShopBackToMainMenuButtonPressed()
    {
        soundManager.PlayButtonFX();

        shopMenu.DOAnchorPosY(shopMenuOriPos, 0.5f).OnComplete(delegate ()
        {
            shopMenu.gameObject.SetActive(false);
        });
        mainMenu.gameObject.SetActive(true);
        mainMenu.transform.DOScale(1, 0.5f);
    }

    /// <summary>
    /// Leaves the game-over screen for the main menu. The play controller is put into its menu
    /// state and the level is cleared before the state becomes MainMenu.
    /// </summary>
    public void OnGameOverHomeButtonPressed()
    {
        soundManager.PlayButtonFX();

        gameOverNewRecord.DOPause();

        gameoverMenu.DOAnchorPosY(gameOverOriPos, 1);

        transparentBG.DOFade(1, 0.2f).OnComplete(delegate()
        {
            transparentBG.DOFade(0, 0.6f).OnComplete(delegate() 
            {
                transparentBG.gameObject.SetActive(false);
            });
        });

        hudMenu.SetActive(false);

        GameManager.instance.Reset();
        GameManager.instance.playController.Reset();
        GameManager.instance.playController.ResetForRestart();
        GameManager.instance.playController.EnterMainMenuStatus();
        GameManager.instance.levelController.ClearLevelForMainMenu();

        GameManager.instance.SetGameState(GameState.MainMenu);

        mainMenu.gameObject.SetActive(true);
        mainMenu.transform.DOScale(1, 0.5f);
    }


    /// <summary>
    /// The slider fills as fragmentCounter approaches 55; for example, 22 fragments give 0.4.
    /// </summary>
    public void UpdateHudInfo()
    {
        fragmentProgress.value = GameManager.instance.levelController.fragmentCounter / 55f;
        fragmentCounterText.text = GameManager.instance.levelController.fragmentCounter.ToString();

        hudEnemyNumText.text = GameManager.instance.totalEnemyNum.ToString();
        hudFragmentNumText.text = GameManager.instance.totalFragmentNum.ToString();
        hudGoldNumText.text = GameManager.instance.totalRoundGoldNum.ToString();
    }


    /// <summary>
    /// Places both doors diagonally off screen, shows them, and closes them over one second. The
    /// level change (DoLevelUp) runs only when the left door arrives, while the screen is covered.
    /// </summary>
    public void StartLevelUpTransitionIn()
    {
        leftTransitionDoor.anchoredPosition = new Vector2(-1500, 1500);
        rightTransitionDoor.anchoredPosition = new Vector2(1500, -1500);
        leftTransitionDoor.gameObject.SetActive(true);
        rightTransitionDoor.gameObject.SetActive(true);
        leftTransitionDoor.DOAnchorPos3D(Vector3.zero, 1).SetEase(Ease.InOutFlash).OnComplete(delegate() 
        {
            GameManager.instance.levelController.DoLevelUp();
        });
        rightTransitionDoor.DOAnchorPos3D(Vector3.zero, 1).SetEase(Ease.InOutFlash);
    }

    /// <summary>
    /// Opens the doors over half a second. When the left door is gone, the tap button comes back
    /// and the state returns to ReadyToPlaying, so the next level waits for a tap.
    /// </summary>
    public void StartLevelUpTransitionOut()
    {
        leftTransitionDoor.DOAnchorPos3D(new Vector3(-1500, 1500, 0), 0.5f).SetEase(Ease.InOutFlash).OnComplete(delegate ()
        {
            leftTransitionDoor.gameObject.SetActive(false);
            tapToStartButton.SetActive(true);
            GameManager.instance.SetGameState(GameState.ReadyToPlaying);
        });
        rightTransitionDoor.DOAnchorPos3D(new Vector3(1500, -1500, 0), 0.5f).SetEase(Ease.InOutFlash).OnComplete(delegate ()
        {
            rightTransitionDoor.gameObject.SetActive(false);
        });

    }

    public void ShowTapToPlayButton()
    {
        tapToStartButton.SetActive(true);
    }

    public void OnTapToBeginPlayingButtonPressed()
    {
        tapToStartButton.SetActive(false);
        GameManager.instance.SetGameState(GameState.Playing);
    }


    /// <summary>
    /// The shop item id indexes shopItems and the model status, and becomes the selected model id.
    /// </summary>
    public void OnShopItemButtonPressed(int shopItemID)
    {
        soundManager.PlayButtonFX();

        // Status 0 means the model is not owned yet, so pressing it tries to buy it.
        if (GameDatas.getModelStatus(shopItemID) == 0)
        {
            if (GameDatas.creditNum >= shopItems[shopItemID].price)
            {
                // The old selection is cleared first and the price deducted next. The new model is
                // then marked owned with status 1, selected, and applied to the player sprite.
                shopItems[GameDatas.selectedModelID].SetUnselected();
                GameDatas.creditNum -= shopItems[shopItemID].price;
                shopCreditNumText.text = GameDatas.creditNum.ToString();

                shopItems[shopItemID].SetSelected();
                GameDatas.setModelStatus(shopItemID, 1);
                GameDatas.selectedModelID = shopItemID;


                GameManager.instance.playController.SetPlayerSprite();
            }
            else
            {
                // Too few credits only plays the item's feedback effect; nothing is deducted or
                // selected.
                shopItems[shopItemID].ShowLessMoneyEffect();
            }
        }
        else
        {
            // Pressing the model that is already selected does nothing apart from the click.
            if (GameDatas.selectedModelID != shopItemID)
            {
                shopItems[GameDatas.selectedModelID].SetUnselected();
                shopItems[shopItemID].SetSelected();
                GameDatas.selectedModelID = shopItemID;
                GameManager.instance.playController.SetPlayerSprite();
            }
        }
    }

    public void OnHelpCloseButtonPressed()
    {
        soundManager.PlayButtonFX();

        helpMenuController.PageClear();

        helpMenu.DOAnchorPosY(shopMenuOriPos, 0.5f).OnComplete(delegate ()
        {
            helpMenuController.gameObject.SetActive(false);
        });
        mainMenu.gameObject.SetActive(true);
        mainMenu.transform.DOScale(1, 0.5f);
    }

    /// <summary>
    /// Marks the tutorial as seen so later starts skip it, then slides it out and starts a round
    /// exactly as OnStartPlayButtonPressed does.
    /// </summary>
    public void OnTutorCloseButtonPressed()
    {
        soundManager.PlayButtonFX();

        GameDatas.teachingStatus = 1;

        tutorMenuController.PageClear();

        tutorMenu.DOAnchorPosX(-canvasWidth-200, 0.5f).OnComplete(delegate ()
        {
            tutorMenuController.gameObject.SetActive(false);
        });


        hudMenu.SetActive(true);

        ResetHudEnergyBar();
        ShowControllers();

        GameManager.instance.Reset();
        GameManager.instance.playController.Reset();
        GameManager.instance.playController.ResetForRestart();
        GameManager.instance.SetGameState(GameState.ReadyToPlaying);
        GameManager.instance.levelController.RestartGame();
        tapToStartButton.SetActive(true);
    }


    /// <summary>
    /// The info panel is opened from the option panel. The option panel is scaled to 0 rather than
    /// moved, and OnInfoMenuCloseButtonPressed scales it back to 1.
    /// </summary>
    public void OnInfoButtonPressed()
    {
        soundManager.PlayButtonFX();

        optionMenu.transform.DOScale(0, 0.5f).OnComplete(delegate ()
        {
            optionMenu.gameObject.SetActive(false);
        });

        infoMenu.gameObject.SetActive(true);
        infoMenu.DOAnchorPosY(0, 0.5f);
    }

    public void OnInfoMenuCloseButtonPressed()
    {
        soundManager.PlayButtonFX();

        infoMenu.DOAnchorPosY(shopMenuOriPos, 0.5f).OnComplete(delegate ()
        {
            infoMenu.gameObject.SetActive(false);
        });

        optionMenu.gameObject.SetActive(true);
        optionMenu.transform.DOScale(1, 0.5f);
    }

    public void OnOptionButtonPressed()
    {
        soundManager.PlayButtonFX();

        mainMenu.transform.DOScale(0, 0.5f).OnComplete(delegate ()
        {
            mainMenu.gameObject.SetActive(false);
        });

        optionMenu.gameObject.SetActive(true);
        optionMenu.DOAnchorPosY(0, 0.5f);

    }

    public void OnOptionMenuCloseButtonPressed()
    {
        soundManager.PlayButtonFX();

        optionMenu.DOAnchorPosY(shopMenuOriPos, 0.5f).OnComplete(delegate ()
        {
            optionMenu.gameObject.SetActive(false);
        });

        mainMenu.gameObject.SetActive(true);
        mainMenu.transform.DOScale(1, 0.5f);
    }

    /// <summary>
    /// The main menu shrinks away while the help panel slides down and resets to its first page.
    /// </summary>
    public void OnHelpButtonPressed()
    {
        soundManager.PlayButtonFX();

        mainMenu.transform.DOScale(0, 0.5f).OnComplete(delegate ()
        {
            mainMenu.gameObject.SetActive(false);
        });
        helpMenuController.gameObject.SetActive(true);
        helpMenu.DOAnchorPosY(0, 0.5f);
        helpMenuController.ShowPage1();
    }

    public void OnHelpMenuShowPage1ButtonPressed()
    {
        soundManager.PlayButtonFX();

        helpMenuController.ShowPage1();
    }

    public void OnHelpMenuShowPage2ButtonPressed()
    {
        soundManager.PlayButtonFX();

        helpMenuController.ShowPage2();
    }

    public void OnHelpMenuShowPage3ButtonPressed()
    {
        soundManager.PlayButtonFX();

        helpMenuController.ShowPage3();
    }

    public void OnHelpMenuShowPage4ButtonPressed()
    {
        soundManager.PlayButtonFX();

        helpMenuController.ShowPage4();
    }

    public void OnTutorMenuShowPage1ButtonPressed()
    {
        soundManager.PlayButtonFX();

        tutorMenuController.ShowPage1();
    }

    public void OnTutorMenuShowPage2ButtonPressed()
    {
        soundManager.PlayButtonFX();

        tutorMenuController.ShowPage2();
    }

    public void OnTutorMenuShowPage3ButtonPressed()
    {
        soundManager.PlayButtonFX();

        tutorMenuController.ShowPage3();
    }

    public void OnTutorMenuShowPage4ButtonPressed()
    {
        soundManager.PlayButtonFX();

        tutorMenuController.ShowPage4();
    }


    /// <summary>
    /// The click sound plays only after effects are switched on, so switching them off stays
    /// silent.
    /// </summary>
    public void OnSoundFXButtonPressed()
    {
        if (GameDatas.soundFXSetting == 0)
        {
            GameDatas.soundFXSetting = 1;
            soundOffImage.gameObject.SetActive(false);
            soundOnImage.gameObject.SetActive(true);
            soundManager.PlayButtonFX();
        }
        else
        {
            GameDatas.soundFXSetting = 0;
            soundOffImage.gameObject.SetActive(true);
            soundOnImage.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Unlike sound effects, the click here plays before the toggle, and the background music
    /// starts or stops right away to match.
    /// </summary>
    public void OnMusicButtonPressed()
    {
        soundManager.PlayButtonFX();

        if (GameDatas.musicSetting == 0)
        {
            GameDatas.musicSetting = 1;
            musicOffImage.gameObject.SetActive(false);
            musicOnImage.gameObject.SetActive(true);
            GameManager.instance.soundManager.PlayBGMusic();
        }
        else
        {
            GameDatas.musicSetting = 0;
            musicOffImage.gameObject.SetActive(true);
            musicOnImage.gameObject.SetActive(false);
            GameManager.instance.soundManager.StopBGMusic();
        }
    }

    /// <summary>
    /// The chosen mode is only stored here. ShowControllers reads it the next time a round starts.
    /// </summary>
    public void OnControlMode0ButtonPressed()
    {
        GameDatas.controlMode = 0;
        controlModeSelecter0.SetActive(true);
        controlModeSelecter1.SetActive(false);
        controlModeSelecter2.SetActive(false);
    }

    public void OnControlMode1ButtonPressed()
    {
        GameDatas.controlMode = 1;
        controlModeSelecter0.SetActive(false);
        controlModeSelecter1.SetActive(true);
        controlModeSelecter2.SetActive(false);
    }

    public void OnControlMode2ButtonPressed()
    {
        GameDatas.controlMode = 2;
        controlModeSelecter0.SetActive(false);
        controlModeSelecter1.SetActive(false);
        controlModeSelecter2.SetActive(true);
    }

    /// <summary>
    /// Submits the score and then opens the leaderboard through the GooglePlayerServices helper.
    /// </summary>
    public void OnShowRankPressed()
    {
        soundManager.PlayButtonFX();

        GooglePlayerServices.submitScore();
        GooglePlayerServices.showLeaderBoard();
    }

    /// <summary>
    /// Opens the game's store page in the browser.
    /// </summary>
    public void OnRateusPressed()
    {
        soundManager.PlayButtonFX();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telritia.surrounds");
    }

    /// <summary>
    /// If the rewarded ad is not ready, no ad is shown, but the game-over counter is still reset.
    /// </summary>
    public void OnEarnCreditAdsPressed()
    {
        soundManager.PlayButtonFX();

        if(Advertisement.IsReady("rewardedVideo"))
        {
            if(GameDatas.musicSetting == 1)
            {
                soundManager.StopBGMusic();
            }

            ShowOptions op = new ShowOptions();
            op.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", op);
        }
            
            
        GameManager.instance.ResetGameOverCounter();
    }

    /// <summary>
    /// Called by Unity Ads for both ad buttons. The game state tells the two apart: in
    /// WatchAdsForLife a finished ad revives the player and a skipped or failed one ends the round.
    /// Otherwise a finished ad adds 20 credits and hides the earn button, and a skip or failure
    /// changes nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch(result)
        {
            case ShowResult.Finished:
                if (GameManager.instance.gameState == GameState.WatchAdsForLife)
                {
                    GameManager.instance.levelController.DoRelifeGameWithAsk();
                }
                else
                {
                    GameDatas.creditNum += 20;
                    gameOverTotalCreditNumText.text = GameDatas.creditNum.ToString();
                    HideEarnCreditButton();
                }
                break;
            case ShowResult.Skipped:
                if (GameManager.instance.gameState == GameState.WatchAdsForLife)
                {
                    GameManager.instance.playController.OnGameOver();
                }
                break;
            case ShowResult.Failed:
                if (GameManager.instance.gameState == GameState.WatchAdsForLife)
                {
                    GameManager.instance.playController.OnGameOver();
                }
                break;
        }


        // Music resumes after every result, matching the pause before the ad.
        if (GameDatas.musicSetting == 1)
        {
            soundManager.PlayBGMusic();
        }
    }

    public void ShowEarnCreditButton()
    {
        gameOverEarnCreditButton.SetActive(true);
    }

    public void HideEarnCreditButton()
    {
        gameOverEarnCreditButton.SetActive(false);
    }



    /// <summary>
    /// The purchase is only started here. ProcessPurchaseUI updates the labels once adsStatus
    /// changes.
    /// </summary>
    public void OnRemoveAdsButtonPressed()
    {
        soundManager.PlayButtonFX();

        if (GameDatas.adsStatus == 0)
        {
            GameManager.instance.purchaseController.PurchaseRemoveAds();
        }
    }

    public void OnRestoreIAPButtonPressed()
    {
        soundManager.PlayButtonFX();

        if (GameDatas.adsStatus == 0)
        {
            GameManager.instance.purchaseController.RestorePurchases();
        }
    }

    /// <summary>
    /// Shows the remove-ads label while adsStatus is 0 and the done label otherwise, the same check
    /// Start makes.
    /// </summary>
    public void ProcessPurchaseUI()
    {
        if (GameDatas.adsStatus == 0)
        {
            removeAdsText.SetActive(true);
            adsRemoveDoneText.SetActive(false);
        }
        else
        {
            removeAdsText.SetActive(false);
            adsRemoveDoneText.SetActive(true);
        }
    }


    /// <summary>
    /// Set active first so the alpha and raycast settings take effect on a visible group;
    /// DiableBlockScreen undoes them in reverse order.
    /// </summary>
    public void EnableBlockScreen()
    {
        fadeScreen.gameObject.SetActive(true);
        fadeScreen.alpha = 0.5f;
        fadeScreen.interactable = true;
        fadeScreen.blocksRaycasts = true;
    }

    public void DiableBlockScreen()
    {
        fadeScreen.alpha = 0;
        fadeScreen.interactable = false;
        fadeScreen.blocksRaycasts = false;
        fadeScreen.gameObject.SetActive(false);
    }

    public void OnDangerJumpPressed()
    {
        soundManager.PlayButtonFX();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telritia.dangerjump");
    }

    public void OnStickAndJumpPressed()
    {
        soundManager.PlayButtonFX();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telritia.stickandjump");
    }

    /// <summary>
    /// The bar fills linearly up to 75. For example, a value of 30 gives a height of 360 of 900 and
    /// a fill of 0.4. At 75 or above the height stops at 900 and the super mode button appears.
    /// </summary>
    public void UpdateAreaInfo(float value)
    {
        float h = (value / 75f) * 900f;
        if(value >= 75f)
        {
            h = 900f;
            superModeButton.SetActive(true);
        }
        energyBarFill.sizeDelta = new Vector2(128, h);
        energyBarFill1.fillAmount = value / 75f;
    }

    /// <summary>
    /// Hides the button and the whole energy bar, so ResetHudEnergyBar must run before the bar is
    /// seen again.
    /// </summary>
    public void OnSuperModeButtonPressed()
    {
        superModeButton.SetActive(false);
        energyBar.SetActive(false);
        soundManager.PlaySuperModeMusic();
        GameManager.instance.playController.EnterSuperMode();
    }

    /// <summary>
    /// Finishes any running icon tweens, collapses each icon to zero scale and hides it, so the
    /// next activation starts from an empty icon.
    /// </summary>
    public void ClearAllEffectDisplay()
    {
        addLivesEffectIconAnim.DOComplete();
        addLivesEffectIconAnim.transform.localScale = Vector3.zero;
        addLivesEffectIconAnim.gameObject.SetActive(false);


        magnetEffectIconAnim.DOComplete();
        magnetEffectIconAnim.transform.localScale = Vector3.zero;
        magnetEffectIconAnim.gameObject.SetActive(false);
        

        doubleEffectIconAnim.DOComplete();
        doubleEffectIconAnim.transform.localScale = Vector3.zero;
        doubleEffectIconAnim.gameObject.SetActive(false);

        slowEffectIconAnim.DOComplete();
        slowEffectIconAnim.transform.localScale = Vector3.zero;
        slowEffectIconAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// The count text always updates. The icon is activated and its tween "0" played only when
    /// lives are above zero and the icon is not already active, so repeated updates do not restart
    /// it.
    /// </summary>
    public void UpdateAddLifeEffectDisplay(int lifeNum)
    {
        
        addLiveEffectNumText.text = lifeNum.ToString();

        if (lifeNum > 0 && !addLivesEffectIconAnim.gameObject.activeSelf)
        {
            addLivesEffectIconAnim.gameObject.SetActive(true);
            addLivesEffectIconAnim.DORestartById("0");
        }
    }

    /// <summary>
    /// Plays tween "1" but leaves the object active; ClearAllEffectDisplay is what deactivates it.
    /// </summary>
    public void CloseAddLifeEffectDisplay()
    {
        addLivesEffectIconAnim.DORestartById("1");
    }

    /// <summary>
    /// When isOpen is true the icon is shown and its tween "0" restarted. The background fill is
    /// set on every call, so callers can pass false with a new percentage to update a running
    /// timer.
    /// </summary>
    public void UpdateSlowDownEffectDisplay(bool isOpen, float fillPercent)
    {
        if (isOpen)
        {
            slowEffectIconAnim.gameObject.SetActive(true);
            slowEffectIconAnim.DORestartById("0");
        }
        slowEffectIconBG.fillAmount = fillPercent;
    }

    public void CloseSlowDownEffectDisplay()
    {
        slowEffectIconAnim.DORestartById("1");
    }


    public void UpdateDoubleDownEffectDisplay(bool isOpen, float fillPercent)
    {
        if (isOpen)
        {
            doubleEffectIconAnim.gameObject.SetActive(true);
            doubleEffectIconAnim.DORestartById("0");
        }
        doubleEffectIconBG.fillAmount = fillPercent;
    }

    public void CloseDoubleEffectDisplay()
    {
        doubleEffectIconAnim.DORestartById("1");
    }


    public void UpdateMagnetEffectDisplay(bool isOpen, float fillPercent)
    {
        if (isOpen)
        {
            magnetEffectIconAnim.gameObject.SetActive(true);
            magnetEffectIconAnim.DORestartById("0");
        }
        magnetEffectIconBG.fillAmount = fillPercent;
    }

    public void CloseMagnetEffectDisplay()
    {
        magnetEffectIconAnim.DORestartById("1");
    }


    /// <summary>
    /// The pad's parent object is hidden, so the whole control group disappears together.
    /// </summary>
    public void HideControllers()
    {
        controlButtons.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mode 1 places the pad 100 units in from the bottom-left corner and mode 2 from the
    /// bottom-right. Mode 0 matches neither branch, so the pad stays hidden.
    /// </summary>
    public void ShowControllers()
    {
        if (GameDatas.controlMode == 1)
        {
            controlButtons.anchor = ETCBase.RectAnchor.BottomLeft;
            controlButtons.anchorOffet = new Vector2(100, 100);
            controlButtons.transform.parent.gameObject.SetActive(true);
        }
        else if(GameDatas.controlMode ==2)
        {
            controlButtons.anchor = ETCBase.RectAnchor.BottonRight;
            controlButtons.anchorOffet = new Vector2(100, 100);
            controlButtons.transform.parent.gameObject.SetActive(true);
        }
    }
}
