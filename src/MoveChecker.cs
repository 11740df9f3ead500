/*
 * Moves myTransform and the clip of myPanel by a fraction of the motion of checkedTransform and
 * checkedPanel, so one layer trails another. Awake aligns both to the same start and shows the
 * pooled tables; Update scales the offset from that start by diffMult each frame and tells the
 * tables to refresh once the layer has moved over one unit vertically.
 */
using UnityEngine;

public class MoveChecker : MonoBehaviour
{
    public Transform checkedTransform;
    public UIPanel checkedPanel;

    public Transform myTransform;
    public UIPanel myPanel;

    Vector3 basePos;
    Vector4 baseClip;
    float lastYpos;

    public UITableWithPooledContent[] pooledTable;
    public float diffMult = 0.02f;
	// Use this for initialization
	void Awake () 
    {
        basePos = checkedTransform.localPosition;
        basePos.z = myTransform.localPosition.z;
        myTransform.localPosition = basePos;

        // Both panels start with the same clip, which stays the reference for later offsets.
        myPanel.clipRange = baseClip = checkedPanel.clipRange;
        lastYpos = basePos.y;

        for (int i = 0; i < pooledTable.Length; i++)
            pooledTable[i].Show();
	}
	
	// Update is called once per frame
	void Update () 
    {
        var diff = basePos - checkedTransform.localPosition;
        // With diffMult 0.02, if the checked transform moves 100 up, diff is -100 and this layer
        // moves 2 up.
        var move = basePos - diff * diffMult;
        move.z = basePos.z;
        myTransform.localPosition = move;

        // Only the clip centre moves; its size stays that of baseClip.
        var clipdiff = baseClip - checkedPanel.clipRange;
        var clip = baseClip;
        clip.x -= clipdiff.x * diffMult;
        clip.y -= clipdiff.y * diffMult;
        myPanel.clipRange = clip;

        // Refreshing only past one unit of vertical travel avoids checking the tables every frame.
        if (Mathf.Abs(move.y - lastYpos) > 1.0f)
        {
            for (int i = 0; i < pooledTable.Length; i++)
                pooledTable[i].checkDisplayed(false);
            lastYpos = move.y;
        }
	}
}
