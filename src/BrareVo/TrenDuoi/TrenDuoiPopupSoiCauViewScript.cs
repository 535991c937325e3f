/*
 * Shows a statistics popup for rounds of three dice and draws four views of the same results.
 * Response_MBS4 reverses the result list in place and sends up to its last 24 entries to two line
 * charts: one plots each round's sum and the other plots each die. The whole list goes to a dot
 * history strip and to a grid that groups runs of the same side into columns. A sum above 10
 * counts as big and is drawn with the black dot; a sum of 10 or less counts as small and gets the
 * white dot. Show(true) redraws everything from an empty list, resets the page, plays the opening
 * tweens and requests data once the scale-up ends. btnNext and btnPrev slide content between two
 * pages.
 */
using CoreBase;
using DG.Tweening;
using GameProtocol;
using GameProtocol.MBS;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiPopupSoiCauViewScript : ViewScript
    {
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Transform background;
        [SerializeField]
        private Transform container;
        [SerializeField]
        private Transform content;

        [Header("Buttons")]
        [SerializeField]
        private Button btnNext;
        [SerializeField]
        private Button btnPrev;

        [Header("Soi Cau")]
        [SerializeField]
        private Transform tfHistories;
        [SerializeField]
        private Transform tfCau;
        [SerializeField]
        private Sprite sprDotBlack;
        [SerializeField]
        private Sprite sprDotWhite;
        /// <summary>
        /// DrawCau sets scTextTai and scTextXiu for the run grid, and DrawHistory sets scTextTai2
        /// and scTextXiu2 for the strip.
        /// </summary>
        [SerializeField]
        Text scTextTai;
        [SerializeField]
        Text scTextXiu;
        [SerializeField]
        Text scTextTai2;
        [SerializeField]
        Text scTextXiu2;

        [Header("Thong ke table 1")]
        [SerializeField]
        private Transform tfThongKeContentTable;
        [SerializeField]
        private GameObject tkDotBlackTemp;
        [SerializeField]
        private GameObject tkDotWhiteTemp;
        [SerializeField]
        private GameObject tkLineTemp;

        [Header("Thong ke table 2")]
        [SerializeField]
        private Transform tfThongKeContentTable2;
        /// <summary>
        /// Each die has its own dot template and line template, chosen by die index 0, 1 or 2.
        /// </summary>
        [SerializeField]
        private GameObject tkXucSac1Temp;
        [SerializeField]
        private GameObject tkXucSac2Temp;
        [SerializeField]
        private GameObject tkXucSac3Temp;
        [SerializeField]
        private GameObject tkLine1Temp;
        [SerializeField]
        private GameObject tkLine2Temp;
        [SerializeField]
        private GameObject tkLine3Temp;

        private CanvasGroup cgContainer;
        private Image imgBackground;
        private float TIME_SHOW_UP = 0.35f;

        protected override Interface.IController CreateController()
        {
            return new TrenDuoiPopupSoiCauController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            RegisterUpdateEvent(Response_MBS4);

            AddButtonListener();

            container.localScale = Vector3.zero;

            cgContainer = container.GetComponent<CanvasGroup>();

            imgBackground = background.GetComponent<Image>();

            //Khởi tạo giả tại đây thôi, nhằm cho nó có data, sẽ gọi khi Show nó nha.
            List<byte[]> datas = new List<byte[]>();
            // An empty list clears both charts, hides every strip and grid cell, and zeroes the
            // strip counters; DrawCau returns before it touches its own counters.
            DrawThongKeTable1(datas);
            DrawThongKeTable2(datas);
            DrawHistory(datas);
            DrawCau(datas);
        }

        private void AddButtonListener()
        {
            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }

            if (btnNext)
            {
                btnNext.onClick.AddListener(BtnNextClicked);
            }

            if (btnPrev)
            {
                btnPrev.onClick.AddListener(BtnPrevClicked);
            }
        }

        private void BtnCloseClicked()
        {
            Show(false);
        }

        private void BtnNextClicked()
        {
            // Slides the content 840 units left over 0.3 s to reveal the second page; btnPrev
            // slides it back to x = 0.
            content.transform.DOLocalMove(new Vector3(-840, 0, 0), 0.3f);
        }

        private void BtnPrevClicked()
        {
            content.transform.DOLocalMove(Vector3.zero, 0.3f);
        }

        public void Show(bool show)
        {
            if (show)
            {
                // Each opening starts on the first page.
                content.localPosition = new Vector3(0, 0, 0);

                //Gửi 1 lệnh giả lập lại nè
                List<byte[]> datas = new List<byte[]>();
                // Clearing first stops the previous data from showing while the new list is being
                // requested.
                DrawThongKeTable1(datas);
                DrawThongKeTable2(datas);
                DrawHistory(datas);
                DrawCau(datas);

                // A close still under way is cut short, so its end does not hide the popup again.
                container.DOKill();
                background.gameObject.SetActive(true);
                container.gameObject.SetActive(true);

                cgContainer.alpha = 0;

                imgBackground.DOFade(0.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1.0f, TIME_SHOW_UP);
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    if (Controller != null)
                    {
                        // The data request is sent only after the container has finished scaling
                        // up, and only when a controller exists.
                        Controller.OnHandleUIEvent("RequestList_MBS4", new object[0]);
                    }
                });
            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0.0f, TIME_SHOW_UP);
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Plots one point per round at x = i * width / 23 and y = (sum - 3) * height / 15, joins
        /// consecutive points with sized and rotated line clones, then adds a dot clone showing the
        /// sum at each point. All lines are created before any dot, so the dots are later siblings
        /// and draw over the lines.
        /// </summary>
        private void DrawThongKeTable1(List<byte[]> data)
        {
            //Xoa het cac thu trong Table Statiscal
            foreach (Transform ts in tfThongKeContentTable.transform)
            {
                // Only active children are destroyed, so inactive children survive the redraw;
                // Destroy takes effect later in the frame, not at once.
                if (ts.gameObject.activeSelf)
                {
                    Destroy(ts.gameObject);
                }
            }

            float width = tfThongKeContentTable.GetComponent<RectTransform>().sizeDelta.x;
            float height = tfThongKeContentTable.GetComponent<RectTransform>().sizeDelta.y;

            // Twenty-three steps across the width fit 24 points, the most Response_MBS4 passes,
            // and the last of them lands at x = width.
            float moveX = width / 23f;

            //Table draw tu 3 -> 18, nen max 15 don vi do vi
            float moveY = height / 15f;

            //Draw Dots
            List<Vector2> posDots = new List<Vector2>();
            for (int i = 0; i < data.Count; i++)
            {
                var d = data[i];
                var total = d[0] + d[1] + d[2];
                // A sum of 3 sits on the bottom edge and a sum of 18 on the top; with height 300,
                // moveY is 20 and a sum of 11 lands at y = 160.
                posDots.Add(new Vector2(moveX * i, (total - 3) * moveY));

                if (i > 0)
                {
                    Vector2 prePoint = posDots[i - 1];
                    Vector2 curPoint = posDots[i];
                    Vector2 dif = curPoint - prePoint;
                    // The angle and length come from the step between the previous point and this
                    // one; a step of (10, 40), for example, gives about 76 degrees and a length of
                    // about 41.2.
                    float ang = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                    float Length = Vector2.Distance(prePoint, curPoint);

                    //Instance Line
                    var goLine = Instantiate(tkLineTemp, tfThongKeContentTable);
                    goLine.SetActive(true);
                    var rtLine = goLine.GetComponent<RectTransform>();

                    Vector2 size = rtLine.sizeDelta;
                    size.x = Length;
                    rtLine.sizeDelta = size;

                    // Rotate adds to the clone's existing rotation, so any rotation the template
                    // already has is kept in the result.
                    rtLine.transform.Rotate(new Vector3(0, 0, ang));

                    rtLine.anchoredPosition = prePoint;
                }
            }

            //Instance Dots
            for (int i = 0; i < data.Count; i++)
            {
                var d = data[i];
                var total = d[0] + d[1] + d[2];
                // Sums above 10 use the black dot and sums of 10 or less the white one, so 11 is
                // black and 10 is white.
                var go = Instantiate(total > 10 ? tkDotBlackTemp : tkDotWhiteTemp, tfThongKeContentTable);
                go.SetActive(true);
                var rt = go.GetComponent<RectTransform>();

                rt.anchoredPosition = posDots[i];

                // The dot template needs a Text as its first child, which shows the sum.
                var text = rt.transform.GetChild(0).GetComponent<Text>();
                text.text = "" + total;
            }
        }

        /// <summary>
        /// Plots three series, one per die, at x = i * width / 23 and y = (face - 1) * height / 5,
        /// so faces 1 to 6 span the full height. Each series uses its own line and dot templates.
        /// </summary>
        private void DrawThongKeTable2(List<byte[]> data)
        {
            //Xoa het cac thu trong Table Statan2
            foreach (Transform ts in tfThongKeContentTable2.transform)
            {
                if (ts.gameObject.activeSelf)
                {
                    Destroy(ts.gameObject);
                }
            }

            float width = tfThongKeContentTable2.GetComponent<RectTransform>().sizeDelta.x;
            float height = tfThongKeContentTable2.GetComponent<RectTransform>().sizeDelta.y;

            float moveX = width / 23f;

            float moveY = height / 5f;

            //Draw Dots
            List<Vector2[]> posDots = new List<Vector2[]>();
            for (int i = 0; i < data.Count; i++)
            {
                var d = data[i];
                // posDots[i] holds the three die points of round i, so line j joins the same die
                // in round i - 1 and round i.
                Vector2[] v = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero };
                posDots.Add(v);
                for (int j = 0; j < 3; j++)
                {
                    // With height 250, moveY is 50 and a face of 4 sits at y = 150.
                    posDots[i][j] = new Vector2(moveX * i, (d[j] - 1) * moveY);

                    if (i > 0)
                    {
                        Vector2 prePoint = posDots[i - 1][j];
                        Vector2 curPoint = posDots[i][j];
                        Vector2 dif = curPoint - prePoint;
                        float ang = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                        float Length = Vector2.Distance(prePoint, curPoint);

                        //Instance Line
                        GameObject go = tkLine1Temp;
                        if (j == 1)
                        {
                            go = tkLine2Temp;
                        }
                        else if (j == 2)
                        {
                            go = tkLine3Temp;
                        }
                        var goLine = Instantiate(go, tfThongKeContentTable2);
                        goLine.SetActive(true);
                        var rtLine = goLine.GetComponent<RectTransform>();

                        Vector2 size = rtLine.sizeDelta;
                        size.x = Length;
                        rtLine.sizeDelta = size;

                        rtLine.transform.Rotate(new Vector3(0, 0, ang));

                        rtLine.anchoredPosition = prePoint;
                    }
                }
            }

            //Instance Dots
            for (int i = 0; i < data.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    GameObject goModel = tkXucSac1Temp;
                    if (j == 1)
                    {
                        goModel = tkXucSac2Temp;
                    }
                    else if (j == 2)
                    {
                        goModel = tkXucSac3Temp;
                    }

                    var go = Instantiate(goModel, tfThongKeContentTable2);
                    go.SetActive(true);
                    var rt = go.GetComponent<RectTransform>();

                    rt.anchoredPosition = posDots[i][j];

                    var text = rt.transform.GetChild(0).GetComponent<Text>();
                    text.text = "" + data[i][j];
                }
            }
        }

        /// <summary>
        /// Fills the strip's children in order from a reversed copy, which leaves the caller's list
        /// untouched. Child i shows entry i of the copy, and children past the data count have
        /// their image and text hidden. Only entries that fit in the strip are counted into the big
        /// and small totals.
        /// </summary>
        private void DrawHistory(List<byte[]> _data)
        {
            List<byte[]> data = new List<byte[]>();
            for (int i = 0; i < _data.Count; i++)
            {
                data.Add(_data[i]);
            }

            // Response_MBS4 has already reversed the received list in place, so reversing the copy
            // restores the received order.
            data.Reverse();

            //Ve lich su tai xiu nha
            int tongTai = 0;
            int tongXiu = 0;
            for (int i = 0; i < tfHistories.childCount; i++)
            {
                if (i < data.Count)
                {
                    var d = data[i];
                    int total = d[0] + d[1] + d[2];
                    // Dice 5, 4, 2 sum to 11, which counts as big with a black dot and white text;
                    // dice 3, 3, 4 sum to 10, which counts as small.
                    if (total > 10)
                    {
                        tongTai++;
                    }
                    else
                    {
                        tongXiu++;
                    }

                    tfHistories.GetChild(i).GetComponent<Image>().enabled = true;
                    tfHistories.GetChild(i).GetComponent<Image>().sprite = total > 10 ? sprDotBlack : sprDotWhite;
                    tfHistories.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    tfHistories.GetChild(i).GetChild(0).GetComponent<Text>().text = "" + total;
                    // The text colour contrasts with the dot: white on black and black on white.
                    tfHistories.GetChild(i).GetChild(0).GetComponent<Text>().color = total > 10 ? Color.white : Color.black;
                }
                else
                {
                    tfHistories.GetChild(i).GetComponent<Image>().enabled = false;
                    tfHistories.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
            }
            scTextTai2.text = "" + tongTai;
            scTextXiu2.text = "" + tongXiu;
        }

        /// <summary>
        /// Groups the rounds, in received order (the same re-reversal as DrawHistory), into
        /// columns, each holding a run of results on the same side. It then draws column i, row j
        /// on tfCau child i * 6 + j.
        /// </summary>
        private void DrawCau(List<byte[]> _data)
        {
            // An empty list has to return here because the grouping below reads data[0]; the grid
            // counters keep their previous text.
            if (_data.Count == 0)
            {
                for (int i = 0; i < tfCau.childCount; i++)
                {
                    var go = tfCau.GetChild(i);

                    go.GetComponent<Image>().enabled = false;
                    go.GetChild(0).gameObject.SetActive(false);
                }
                return;
            }

            int tongCau = 23;
            int rowsPerCau = 6;

            List<byte[]> data = new List<byte[]>();
            for (int i = 0; i < _data.Count; i++)
            {
                data.Add(_data[i]);
            }
            data.Reverse();

            //Ve phan tich schau nha
            List<List<int>> tableCau = new List<List<int>>();
            tableCau.Add(new List<int>());
            // The first round's side seeds the comparison, so the first column is never empty.
            bool isBig = data[0][0] + data[0][1] + data[0][2] > 10;
            int tongTai = 0;
            int tongXiu = 0;
            for (int i = 0; i < data.Count; i++)
            {
                var d = data[i];
                int total = d[0] + d[1] + d[2];
                bool roundIsBig = total > 10;

                // A change of side starts a new column; sums 12, 14, 9, 8, 8, 15 give the columns
                // [12, 14], [9, 8, 8] and [15].
                if (isBig != roundIsBig)
                {
                    isBig = roundIsBig;

                    tableCau.Add(new List<int>());
                }

                // A run longer than 6 keeps only its first 6 results, and the rest are neither
                // drawn nor counted.
                if (tableCau[tableCau.Count - 1].Count < 6)
                {
                    tableCau[tableCau.Count - 1].Add(total);

                    // Counts only results in the 23 columns the grid shows.
                    if (tableCau.Count <= tongCau)
                    {
                        if(total > 10)
                        {
                            tongTai++;
                        }
                        else
                        {
                            tongXiu++;
                        }
                    }
                }
            }
            scTextTai.text = "" + tongTai;
            scTextXiu.text = "" + tongXiu;

            for (int i = 0; i < tableCau.Count; i++)
            {
                // Each column is reversed before drawing, so row 0 shows its last result. With the
                // columns [12, 14] and [9, 8, 8], cells 0 and 1 show 14 and 12, cells 2 to 5 are
                // hidden, and cells 6 to 8 show 8, 8, 9.
                tableCau[i].Reverse();
                for (int j = 0; j < rowsPerCau; j++)
                {
                    int index = i * rowsPerCau + j;
                    // Cells that fall past the last child are skipped, so when the grid has too
                    // few children only the columns that fit are shown.
                    if (index < tfCau.childCount)
                    {
                        var cauTransform = tfCau.GetChild(index);
                        if (j < tableCau[i].Count)
                        {
                            cauTransform.GetComponent<Image>().enabled = true;
                            cauTransform.GetComponent<Image>().sprite = tableCau[i][j] > 10 ? sprDotBlack : sprDotWhite;
                            cauTransform.GetChild(0).gameObject.SetActive(true);
                            cauTransform.GetChild(0).GetComponent<Text>().text = "" + tableCau[i][j];
                            cauTransform.GetChild(0).GetComponent<Text>().color = tableCau[i][j] > 10 ? Color.white : Color.black;
                        }
                        else
                        {
                            cauTransform.GetComponent<Image>().enabled = false;
                            cauTransform.GetChild(0).gameObject.SetActive(false);
                        }
                    }
                }
            }

            //Ban het cac item con lai thui
            for (int i = tableCau.Count * rowsPerCau; i < tfCau.childCount; i++)
            {
                var go = tfCau.GetChild(i);

                go.GetComponent<Image>().enabled = false;
                go.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Expects param[0] to be a List&lt;byte[]&gt; of rounds, each with at least three die
        /// values. The list is reversed in place; up to its last 24 entries go to the two charts,
        /// and the whole reversed list goes to the strip and the grid.
        /// </summary>
        private void Response_MBS4(params object[] param)
        {
            List<byte[]> datas = (List<byte[]>)param[0];

            //Ve bang thong ke line cung
            datas.Reverse();
            // max is the smaller of 24 and the count, so 30 rounds give indices 6 to 29 and 10
            // rounds give all 10.
            int max = 24;
            if (datas.Count < 24)
            {
                max = datas.Count;
            }

            List<byte[]> lastRounds = new List<byte[]>();
            for (int i = Mathf.Max(0, datas.Count - max); i < datas.Count; i++)
            {
                lastRounds.Add(datas[i]);
            }

            DrawThongKeTable1(lastRounds);
            DrawThongKeTable2(lastRounds);
            DrawHistory(datas);
            DrawCau(datas);
        }
    }
}
