/*
 * Animates the wheel to a randomly chosen slot and reports the result. StartSpin ignores calls
 * while a spin is running. It takes a duration and a slot from SpinWheelSetup and sets a target
 * angle of whole turns plus the slot's offset. SpinTheWheel eases the rotation along an animation
 * curve in unscaled time, so it runs while timeScale is 0. RewardPlayer stores the slot in
 * RewardSpinScript and notifies the UI handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    public class SpinWheel : MonoBehaviour
    {
        bool spinning = false;
        float anglePerItem;
        int randomTime;
        int itemNumber;

        [Header("Звук вращения")]
        public AudioSource soundWheel;

        [Header("Кривая анимации")]
        public bool useRandom;

        public AnimationCurve animationCurveSound;
        public AnimationCurve animationCurve;
        public List<AnimationCurve> animationCurves;

        [Header("Объект который вращаем")]
        RectTransform transform;

        private static SpinWheel _instance;
        public static SpinWheel instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<SpinWheel>();
                return _instance;
            }
        }

        void Start()
        {
            transform = GetComponent<RectTransform>();
            // Overrides whatever FindObjectOfType may have cached, so instance is this wheel once
            // it has started.
            _instance = this;

            SetupWheel();
        }

        void SetupWheel()
        {
            spinning = false;
            // 360 and the array length are both ints, so the quotient is truncated: 8 rewards give
            // 45 degrees, 7 give 51.
            anglePerItem = 360 / RewardSpinScript.instance.spinWheelSetup.rewardsList.Length;
        }

        public void StartSpin()
        {
            if (!spinning)
            {
                // Integer Random.Range excludes spinDurationMax, so min 2 and max 5 give 2, 3 or
                // 4.
                randomTime = Random.Range(RewardSpinScript.instance.spinWheelSetup.spinDurationMin, RewardSpinScript.instance.spinWheelSetup.spinDurationMax);

                itemNumber = RewardSpinScript.instance.spinWheelSetup.GetRandItem();
                // Example: speed 1, randomTime 3, slot 2 and 45 degrees per slot give 1080 + 90 =
                // 1170 degrees.
                float maxAngle = RewardSpinScript.instance.spinWheelSetup.speed * 360 * randomTime + itemNumber * anglePerItem;

                // The animation time is 5 × randomTime, for example 15. The timer advances by half
                // the unscaled delta, so that lasts about 30 real seconds.
                StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
            }
        }

        IEnumerator SpinTheWheel(float time, float maxAngle)
        {
            spinning = true;
            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            // Subtracting the start angle makes the wheel end at the absolute target whatever the
            // last spin left. Starting at 90 with a target of 1170, it travels 1080 degrees and
            // ends at 1170, which reads back as 90.
            maxAngle = maxAngle - startAngle;
            int animationCurveNumber = Random.Range(0, animationCurves.Count);

            if (useRandom)
            {
                Debug.Log("Animation Curve №" + animationCurveNumber);
            }

            AnimationCurve animCurve = useRandom ? animationCurves[animationCurveNumber] : animationCurve;
            if (soundWheel)
            {
                soundWheel.loop = true;
                soundWheel.Play();
            }

            Vector3 tempEulerAngles = Vector3.zero;
            while (timer < time)
            {
                // to calculate rotation
                float angle = maxAngle * animCurve.Evaluate(timer / time);
                tempEulerAngles.z = angle + startAngle;
                transform.eulerAngles = tempEulerAngles;
                timer += Time.unscaledDeltaTime / 2;
                Debug.Log("unscaledDeltaTime = " + Time.unscaledDeltaTime);

                if (soundWheel)
                {
                    soundWheel.pitch = animationCurveSound.Evaluate(timer / time);
                }

                yield return 0;
            }
            // The loop's last step evaluates the curve just before 1, so the final angle is set
            // exactly here.
            tempEulerAngles.z = maxAngle + startAngle;
            transform.eulerAngles = tempEulerAngles;
            spinning = false;
            if (soundWheel)
            {
                soundWheel.Stop();
            }

            RewardPlayer();
        }

        void RewardPlayer()
        {
            // Stored before SpinCompleted, which reads itemNumber and rewardCount from
            // RewardSpinScript.
            RewardSpinScript.instance.itemNumber = itemNumber;
            Debug.Log(string.Format("Вы выйграли приз №{0}: {1}", itemNumber, RewardSpinScript.instance.rewardCount));

            RewardSpinUIHandler.Instance.SpinCompleted();
            RewardSpinUIHandler.Instance.AddMoney(RewardSpinScript.instance.rewardCount);
        }
    }
}
