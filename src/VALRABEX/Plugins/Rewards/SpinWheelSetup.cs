/*
 * Asset holding the wheel's reward slots and spin timing, with slot selection that is weighted by
 * chance or uniform.
 */
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    public class SpinWheelSetup : ScriptableObject
    {
        [Header("Награды")]
        public RewardItem[] rewardsList;

        [Header("Скорость вращения")]
        public int speed;
        [Header("Границы продолжительности вращения")]
        public int spinDurationMin;
        public int spinDurationMax;
        [Header("Использовать ли шансы")]
        public bool useChances = true;

        public int GetReward(int id)
        {
            // Clamping sends negative ids to slot 0.
            return rewardsList[Mathf.Clamp(id, 0, rewardsList.Length)].count;
        }
        public int GetRandItem()
        {
            if (useChances)
            {
                // Weighted pick. With chances 50, 30 and 20 the sum is 100: rand 0–49 gives slot
                // 0, 50–79 gives slot 1, and 80–99 gives slot 2.
                int rand = Random.Range(0, GetTotalChanceSum());
                int barrier = 0;
                for (int i = 0; i < rewardsList.Length; i++)
                {
                    if (barrier <= rand && rand < barrier + rewardsList[i].chance)
                    {
                        return i;
                    }
                    barrier += rewardsList[i].chance;
                }
            }
            else
            {
                return Random.Range(0, rewardsList.Length);
            }
            // Reached only when useChances is set and no range matches. For example, if all
            // chances are 0, rand is 0 and no empty range contains it.
            return 0;
        }

        int GetTotalChanceSum()
        {
            int result = 0;
            for (int i = 0; i < rewardsList.Length; i++)
            {
                result += rewardsList[i].chance;
            }
            return result;
        }
    }
}
