/*
 * Detects a grab gesture from the world positions of tracked finger objects and shows the result
 * by switching the isGrabbing object on or off. Distances from the index, middle, ring and pinky
 * points to the thumb and to the palm center are compared with per-finger thresholds, a finger
 * counts as closed when it is near either, and enough closed fingers make a grabbing frame. A
 * frame counter makes the gesture start and end only over several frames, and a long gap between
 * updates resets the state.
 */
using System.Linq;
using UnityEngine;

namespace RSUnityToolkit
{
    public class GrabGestureUtilityClass : MyMonoBehaviour
    {
        /// <summary>
        /// Slots 0 to 3 are index, middle, ring and pinky, in world units. Slot 4 is never filled,
        /// so its distance stays at float.MaxValue and its test is false.
        /// </summary>
        public static readonly float[] FINGER_THUMB_DISTANCE_ENTER_THRESHOLD = { 4.7f, 4.2f, 6f, 7f, 0f };
        public static readonly float[] FINGER_CENTER_DISTANCE_ENTER_THRESHOLD = { 4.2f, 4.2f, 5f, 5.5f, 8f };
        /// <summary>
        /// The frame counter is capped at this value, and the two thresholds together set how many
        /// frames it takes to enter and to leave.
        /// </summary>
        public static readonly int START_GESTURE_CONSEC_FRAMES_NEEDED = 3;
        public static readonly int EXIT_GESTURE_CONSEC_FRAMES_NEEDED = 3;
        /// <summary>
        /// The limit in seconds between updates; a longer gap drops the gesture.
        /// </summary>
        public static readonly float EXIT_THERSHOLD_TIME = 0.1f; // no detection for entier hand fps/2 ()

        /// <summary>
        /// At least this many of the five closed flags must be set.
        /// </summary>
        public static readonly int REQUIRED_FINGERS_COUNT_TO_ENTER_GESTURE = 3;

        public GameObject centerLocation;
        public GameObject thumbLocation;
        public GameObject indexLocation;
        public GameObject middleLocation;
        public GameObject ringLocation;
        public GameObject pinkyLocation;

        public GameObject isGrabbing;


        private bool _isInGesture;
        private uint _curStateFrames;
        private float _lastTimeDetected;
        private bool[] _isClosed = new bool[5];

        /// <summary>
        /// Starting at float.MaxValue means an unfilled slot always fails the less-than test.
        /// </summary>
        public float[] _thumbDists = { float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue };
        public float[] _centerDists = { float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue };
        private bool[] _isNearCenter = new bool[5];
        private bool[] _isNearThumb = new bool[5];

        private Vector3[] _fingerPos = new Vector3[5];

       

        public override void StartMe()
        {
            
        }
        public override void RenderMe(float sizefactor)
        {
            
        }

        public override void UpdateMe()
        {
            // calculate distances from fingers
            CalculateDistsFromFingers(thumbLocation.transform.position, ref _thumbDists);
            CalculateDistsFromFingers(centerLocation.transform.position, ref _centerDists);

            // calcualte boolean if it's closer than the ENTER threshold
            CompareFloats(_thumbDists, FINGER_THUMB_DISTANCE_ENTER_THRESHOLD, ref _isNearThumb);
            CompareFloats(_centerDists, FINGER_CENTER_DISTANCE_ENTER_THRESHOLD, ref _isNearCenter);

            // combine booleans result
            CompareBooleansOR(_isNearThumb, _isNearCenter, ref _isClosed);

            // _lastTimeDetected is refreshed on every call, so this runs only when more than 0.1 s
            // of fixed time passes between updates. The gesture is then cleared and nothing else
            // is evaluated that frame.
            if ((Time.fixedTime - _lastTimeDetected) > EXIT_THERSHOLD_TIME)
            {
                _isInGesture = false;
                _curStateFrames = 0;
                _lastTimeDetected = Time.fixedTime;
                isGrabbing.SetActive(false);
                return;
            }
            _lastTimeDetected = Time.fixedTime;


            // Forcing slot 4 to true means only two of the four real fingers need to be close to
            // reach the count of 3.
            _isClosed[4] = true;
            // Sense is has better detection of "pinky" so it is always on.

            // use boolean to calculate fingers final closed count
            bool currentFrameIsGrabbing = false;

            int fingerIndexClosedCount = CountBooleans(_isClosed, true);
            if (fingerIndexClosedCount >= REQUIRED_FINGERS_COUNT_TO_ENTER_GESTURE)
            {
                currentFrameIsGrabbing = true;
            }

            // apply grab gesture states (based on current interation)
            if (currentFrameIsGrabbing)
            {
                // The counter is tested before it is raised, so from 0 three grabbing frames take
                // it to 3 and the gesture switches on at the fourth.
                if (_curStateFrames >= START_GESTURE_CONSEC_FRAMES_NEEDED)
                {
                    _isInGesture = true;
                }
                if (_curStateFrames < EXIT_GESTURE_CONSEC_FRAMES_NEEDED)
                {
                    _curStateFrames++;
                }
            }
            else
            {
                // Each non-grabbing frame lowers the counter, and the gesture ends when it reaches
                // 0: from 3, that is the third such frame. Mixed frames move the counter up and
                // down, which keeps brief dropouts from flickering the state.
                if (_curStateFrames > 0)
                {
                    _curStateFrames--;
                }

                if (_curStateFrames == 0)
                {
                    _isInGesture = false;
                }            
            
            }

            // Runs on every frame that passes the gap check, so the object mirrors the gesture
            // state.
            isGrabbing.SetActive(_isInGesture);

        }
        private int CountBooleans(bool[] values, bool requiredValue)
        {
            int trueCount = 0;
            foreach (bool value in values)
            {
                if (value == requiredValue)
                    trueCount++;
            }
            return trueCount;
        }

        /// <summary>
        /// Loops over values1's length, so values2 and results must be at least that long.
        /// </summary>
        private void CompareBooleansOR(bool[] values1, bool[] values2, ref bool[] results)
        {
            for (int i = 0; i < values1.Length; i++)
            {
                results[i] = values1[i] || values2[i];
            }
        }

        /// <summary>
        /// Uses a strict less-than, so a distance equal to its threshold does not count as near.
        /// </summary>
        private void CompareFloats(float[] values, float[] thresholds, ref bool[] results)
        {
            for (int i = 0; i < values.Length; i++)
            {
                results[i] = values[i] < thresholds[i];
            }
        }

        /// <summary>
        /// Fills only slots 0 to 3, from the index, middle, ring and pinky points, and leaves slot
        /// 4 untouched.
        /// </summary>
        private void CalculateDistsFromFingers(Vector3 referencePoint, ref float[] distances)
        {
            _fingerPos[0] = indexLocation.transform.position;
            _fingerPos[1] = middleLocation.transform.position;
            _fingerPos[2] = ringLocation.transform.position;
            _fingerPos[3] = pinkyLocation.transform.position;

            for (int i = 0; i < 4; i++)
            {
                distances[i] = (_fingerPos[i] - referencePoint).magnitude;
            }
        }
    }
}
