/*
 * The bet slider adds nothing to CitySceneAddSubSlider.
 */
using UnityEngine;

public class GamblingHorse : CitySceneAddSubSlider {
}
