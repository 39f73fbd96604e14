/*
 * Multiplier wheel results; WheelSpinner.SetMultiplier maps these to factors 0 through 3.
 */
using UnityEngine;

public enum PrizeMultiplier { ZeroX, OneX, TwoX, ThreeX }
