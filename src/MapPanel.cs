/*
 * Shows the map with the lit torch count, a hero marker and the regions for lit steps. Awake parks
 * each mask texture property on the BGMask material at offset (1,1). Each time the panel is
 * enabled, SetMapMaskPos places the hero marker and moves the masks listed in
 * GameMainData.curLightIndexs to their start offsets.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPanel : PanelBase
{
    Button closeBtn;
    Text progressText;
    Transform myHeroLocation;
    Image bgMask;

    string[] myMaskNames;

    /// <summary>
    /// Offset that each mask property takes once its step is lit, keyed by the same names as
    /// myMaskNames.
    /// </summary>
    Dictionary<string, Vector2> myStartOffsets;

    Camera pointCamera;

    public MapPanel()
    {
         myMaskNames = new string[]{
            "_Mask1",
            "_Mask2",
            "_Mask3",
            "_Mask4",
            "_Mask5",
            "_Mask6",
            "_Mask7",
            "_Mask8",
            "_Mask9",
            "_Mask10",
            "_Mask11",
            "_Mask12",
            "_Mask13",
            "_Mask14"
            };

         myStartOffsets = new Dictionary<string, Vector2>();

         myStartOffsets.Add("_Mask1", new Vector2(0.291f, -0.151f));
         myStartOffsets.Add("_Mask2", new Vector2(0.204f, -0.12f));
         myStartOffsets.Add("_Mask3", new Vector2(0.16f, -0.082f));
         myStartOffsets.Add("_Mask4", new Vector2(0.179f, -0.022f));
         myStartOffsets.Add("_Mask5", new Vector2(0.074f, -0.012f));
         myStartOffsets.Add("_Mask6", new Vector2(0.037f, -0.08f));
         myStartOffsets.Add("_Mask7", new Vector2(0.03f, -0.196f));
         myStartOffsets.Add("_Mask8", new Vector2(0.09f, -0.252f));
         myStartOffsets.Add("_Mask9", new Vector2(0.044f, -0.302f));
         myStartOffsets.Add("_Mask10", new Vector2(0.014f, -0.365f));
         myStartOffsets.Add("_Mask11", new Vector2(0.026f, -0.405f));
         myStartOffsets.Add("_Mask12", new Vector2(0.031f, -0.525f));
         myStartOffsets.Add("_Mask13", new Vector2(0.092f, -0.55f));
         myStartOffsets.Add("_Mask14", new Vector2(-0.06f, -0.55f));
        

    }

    void Awake()
    {
        pointCamera = GameObject.Find("PointCamera").GetComponent<Camera>();

        closeBtn = transform.Find("CloseBtn").GetComponent<Button>();
        progressText = transform.Find("ProgressText").GetComponent<Text>();
        myHeroLocation = transform.Find("Location");
        bgMask = transform.Find("BGMask").GetComponent<Image>();

        for (int i = 0; i < myMaskNames.Length; i++) { 
        // Offset (1,1) marks a mask that is not yet lit; SetMapMaskPos only changes masks still at
        // this value, so repeated calls leave lit masks as they are.
        bgMask.material.SetTextureOffset(myMaskNames[i], Vector2.one);
        } 
        

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        progressText.text = GameMainData.curLightedTorchCount.ToString();

        SetMapMaskPos(GameMainData.curLightIndexs);
       
    }

    void Start()
    {
        Util.AddScaleEffect(closeBtn);
        closeBtn.onClick.AddListener(() => {
            BaseManager<PanelManager>.Instance.Close(PanelName.MapPanel);
        });

       
    }


    private  void SetMapMaskPos(string myLightIndexs) {
        // The input is a list of step numbers separated by '|'; for example, "1|3|" gives "1", "3"
        // and an empty last entry.
        string[] myLightIndexArray = myLightIndexs.Split('|');

        Vector2 pointPosition = RectTransformUtility.WorldToScreenPoint(pointCamera, Hero.Instance.transform.position);

        

        // Screen coordinates are shifted to be relative to the screen centre; for example, a hero
        // at (960, 540) on a 1920x1080 screen lands at (0, 0).
        myHeroLocation.transform.localPosition = new Vector2(pointPosition.x - Screen.width / 2, pointPosition.y - Screen.height / 2);
        for (int i = 0; i < myLightIndexArray.Length; i++)
        {
            // The first blank entry ends the whole method, so in "1||3" step 3 is never applied.
            if (myLightIndexArray[i].Trim() == string.Empty) {
                return;
            }
            for (int x = 0; x < myMaskNames.Length; x++) {
                Vector2 maskOffset = bgMask.material.GetTextureOffset(myMaskNames[x]);
                string maskName = myMaskNames[x];
                // Strips the prefix to get the step number, so "_Mask12" becomes "12", which is
                // then compared with the trimmed entry.
                string buzhou = maskName.Replace("_Mask", string.Empty);

                if (maskOffset == Vector2.one&&myLightIndexArray[i].Trim().Equals(buzhou)) {
                    bgMask.material.SetTextureOffset(myMaskNames[x], myStartOffsets[myMaskNames[x]]);
                }
            }
            
        }
    }

}
