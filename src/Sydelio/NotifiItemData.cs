/*
 * Pairs a reward type with an id.
 */
using UnityEngine;

namespace Sydelio
{
    public class NotifiItemData
    {
        public AllRewardType typeReward;
        public int id;
    }
}
