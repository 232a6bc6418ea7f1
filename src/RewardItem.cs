/*
 * Shows a reward amount as text in a child label.
 */
using UnityEngine;
using UnityEngine.UI;

class RewardItem : ExtMonoBeh
{
    Text _count;
    public RewardItem()
    {
    }

    void Awake()
    {
        _count = GetChild<Text>("txt_reward_val");
    }

    public void Setup(int val)
    {
        _count.text = val.ToString();
    }
}
