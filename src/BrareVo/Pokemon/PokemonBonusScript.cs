/*
 * Runs a timed pick-a-ball bonus round. Show stores the list of prize amounts, closes every ball
 * and plays a 0.3 s pop-in effect; 1.5 s later it reveals the balls and starts a 20 s countdown.
 * Each tap on a closed ball opens it with the next unused amount in list order, so which ball is
 * tapped does not change the prizes. The round ends through Dismiss when the last ball opens, when
 * the back button is pressed, or when the countdown runs out. cbFinished also marks the round as
 * pending, because Dismiss runs it and then clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonBonusScript : CoreBase.ViewScript
    {
        [SerializeField]
        private Button btnBack;

        [SerializeField]
        private Image backgroundColor;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private Image imgEffect;

        [SerializeField]
        private Transform btnBalls;

        [SerializeField]
        private Sprite[] sprPokemons;

        [SerializeField]
        private Text textTimeLeft;

        [SerializeField]
        private Text textBallNumberLeft;

        [SerializeField]
        private Text textTotalCash;

        /// <summary>
        /// Non-null only while a round is open. Dismiss nulls it after running it, so later Dismiss
        /// calls and the countdown's final step skip the callback.
        /// </summary>
        private Action cbFinished;

        private Coroutine coroutineCountDown = null;

        /// <summary>
        /// Index of the next prize in dataBonus, which is also the number of balls opened so far.
        /// </summary>
        private int curNumber;
        private long[] dataBonus;
        /// <summary>
        /// Running total of the opened prizes, shown in the total label.
        /// </summary>
        private long cashOpen;

        protected override Interface.IController CreateController()
        {
            return null;
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            // One listener per child ball is added in InitGameScriptInStart. Each closure captures
            // its own ball, while curNumber, dataBonus and cashOpen are read at tap time, so they
            // always follow the current round.
            for (int i = 0; i < btnBalls.childCount; i++)
            {
                Transform ballTransform = btnBalls.GetChild(i);
                PokemonBall ball = ballTransform.GetComponent<PokemonBall>();
                ballTransform.GetComponent<Button>().onClick.AddListener(() => 
                {
                    // Taps after all prizes are used, or on a ball that is already open, do
                    // nothing.
                    if (curNumber >= dataBonus.Length)
                        return;
                
                    if (ball.IsOpen)
                        return;

                    // Example: with dataBonus {100, 200, 300}, the first tap opens a ball showing
                    // 100, sets curNumber to 1 and cashOpen to 100, and the remaining count
                    // becomes 2.
                    ball.Open(dataBonus[curNumber], null);
                    cashOpen += dataBonus[curNumber];
                    curNumber++;
                    textBallNumberLeft.text = "SỐ BÓNG CÒN LẠI: " + (dataBonus.Length - curNumber);
                    textTotalCash.text = string.Format("Tổng nhận: {0}" , Utils.formatNumber(cashOpen));
                    // After the last prize the result stays visible for 1.5 s before the round
                    // closes. The cbFinished check keeps an already dismissed round from being
                    // dismissed again.
                    if (curNumber == dataBonus.Length)
                    {
                        Utils.delayTime(this, 1.5f, () => 
                        {
                            if (cbFinished != null)
                            {
                                Dismiss();
                            }
                        });
                    }
                });
            }

            AddButtonListener();
        }

        private void AddButtonListener()
        {
            btnBack.onClick.AddListener(BtnBackClicked);
        }

        private void BtnBackClicked() {
            Dismiss();
        }

        public void Show(long[] dataBonus, Action cbFinished = null)
        {
            this.dataBonus = dataBonus;
            // With no finish callback an empty one stands in, so the round still counts as
            // pending and the last ball or the countdown dismisses it.
            this.cbFinished = cbFinished ?? (() => { });
            backgroundColor.gameObject.SetActive(true);
            imgEffect.gameObject.SetActive(true);

            imgEffect.transform.localScale = Vector3.zero;
            container.gameObject.SetActive(false);

            // A countdown left over from an earlier round is stopped, so two timers never run at
            // once.
            if (coroutineCountDown != null)
                StopCoroutine(coroutineCountDown);

            imgEffect.transform.DOScale(Vector3.one, .3f).OnComplete(() =>
            {                
                Utils.delayTime(this, 1.5f, () => 
                {
                    container.gameObject.SetActive(true);
                    coroutineCountDown = StartCoroutine(CountDown(20));
                });
            });

            textBallNumberLeft.text = "SỐ BÓNG CÒN LẠI: " + dataBonus.Length;
            textTotalCash.text = string.Format("Tổng nhận: {0}" , 0);
            curNumber = 0;
            cashOpen = 0;

            // Every ball is closed, so a new round starts with all balls tappable.
            foreach (Transform t in btnBalls)
            {
                t.GetComponent<PokemonBall>().Close();
            }
        }

        private void Dismiss()
        {
            container.gameObject.SetActive(false);
            backgroundColor.gameObject.SetActive(false);
            imgEffect.gameObject.SetActive(false);
            if (cbFinished != null)
            {
                cbFinished();
                cbFinished = null;
            }
        }

        private IEnumerator CountDown(int time)
        {
            // Each step waits one real-time second, so Unity's time scale does not slow the count.
            // With time 20, the label goes from 20 down to 0 over 20 seconds.
            textTimeLeft.text = "Thời gian còn lại: " + Utils.GetFormattedTime(time);
            while (time > 0)
            {
                time--;
                yield return new WaitForSecondsRealtime(1);
                textTimeLeft.text = "Thời gian còn lại: " + Utils.GetFormattedTime(time);
            }
            
            // If the round is still open when time runs out, curNumber is set to the end so
            // further taps are ignored. The total then shows the sum of all prizes for 1.5 s
            // before the round closes.
            if (cbFinished != null)
            {
                curNumber = dataBonus.Length;
                cashOpen = 0;
                for (int i = 0; i < dataBonus.Length; i++)
                {
                    cashOpen += dataBonus[i];
                }
                
                textTotalCash.text = string.Format("Tổng nhận: {0}" , Utils.formatNumber(cashOpen));
                yield return new WaitForSecondsRealtime(1.5f);
                Dismiss();
            }

            yield return null;
        }
    }
}
