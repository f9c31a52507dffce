/*
 * Keeps a block's HP, recolors the block through HPColorMap and broadcasts OnBlockHPUpdated to its
 * hierarchy on each change. While a blocking snake head still has body segments, FixedUpdate
 * drains HP and pulses the scale.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private int mHP = -1;

    public int HP
    {
        get
        {
            return mHP;
        }
        set
        {
            mHP = value;
            UpdateColor();
            SendHPUpdateMessage();
        }
    }

    public SnakeHead Blocking
    {
        get;
        internal set;
    }

    private void UpdateColor(bool now = false)
    {
        // At HP 0 the block is hidden instead of recolored.
        if (this.HP == 0)
        {
            this.GetComponent<IBlockSetColor>().BlockSetHidden(true);
            return;    
        }

        if (now)
        {
            this.GetComponent<IBlockSetColor>().BlockSetColorNow(HPColorMap.GetColor(this.mHP));
            return;
        }
        this.GetComponent<IBlockSetColor>().BlockSetColor(HPColorMap.GetColor(this.mHP));
    }

    private void SendHPUpdateMessage()
    {
        BroadcastMessage("OnBlockHPUpdated", this, SendMessageOptions.DontRequireReceiver);
    }

    void FixedUpdate()
    {
        // Checked for Snake head.
        if (null != this.Blocking && mHP > 0 && this.Blocking.SnakeBodyCount > 0)
        {
            // Drains one HP only on fixed steps that fall on a frame count divisible by 4, and
            // tells the head through OnDecreasedBlockOneHp.
            if (Time.frameCount % 4 == 0)
            {
                mHP--;
                UpdateColor(true);
                SendHPUpdateMessage();
                Blocking.OnDecreasedBlockOneHp(this);
            }

            transform.localScale = (Time.frameCount % 2 == 0) ? Vector3.one * 1.05f : Vector3.one;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
}
