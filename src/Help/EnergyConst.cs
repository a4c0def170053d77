/*
 * Physical constants and short formulas for gas, steam and rotating parts. Pressure is in kPa: the
 * ambient value is 101.325, and the gas constant in the formulas is 0.008314462, which is
 * idealGasConstant divided by 1000. Rotational energy is divided by the same factor of 1000.
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class EnergyConst
  {
    public const float ambientTempDegreeC = 20f;
    public const float degreeCOffset = 273.15f;
    /// <summary>
    /// Equal to ambientTempDegreeC plus degreeCOffset.
    /// </summary>
    public const float ambientAbsTemp = 293.15f;
    public const float ambientPressure = 101.325f;
    public const float kPaToAtm = 0.009869233f;
    public const float idealGasConstant = 8.314463f;
    public const float ambientMolesPerM3 = 41.57f;
    public const float speedOfSound = 340f;
    public const float waterSpecificHeatCapacity = 4.187f;
    public const float materialHeatPerUnit = 1500f;
    public const float vaporizationEnthalpy = 2257f;
    public const float waterMolarMass = 0.01801528f;
    public const float steamMolarVolume = 0.030143f;
    public const float nTokN = 0.001f;
    public const float bearingFrictionCoefficient = 1.0000001E-06f;

    /// <summary>
    /// At ambient pressure 101.325, ln p ≈ 4.618, so the result is 4890.55/13.111 ≈ 373, an
    /// absolute temperature.
    /// </summary>
    public static float WaterBoilingPoint(float pressure) => 4890.55f / (17.7297f - Mathf.Log(pressure));

    /// <summary>
    /// Gives pv·ln(p1/p2). When p1 equals p2 it gives 0, and when p1 is below p2 the result is
    /// negative.
    /// </summary>
    public static float GasEnergy(float pv, float p1, float p2 = ambientPressure) => pv * Mathf.Log(p1 / p2);

    /// <summary>
    /// Zero volume returns 0 instead of dividing by it.
    /// </summary>
    public static float Pressure(float moles, float volume, float temperature) => (double) volume == 0.0 ? 0.0f : 0.008314462f * moles * temperature / volume;

    public static float PressureVolume(float moles, float temperature) => 0.008314462f * moles * temperature;
    

    public static float MolesFromPressureVolume(float pressureVolume, float temperature) => pressureVolume / (0.008314462f * temperature);

    /// <summary>
    /// These are written in terms of diameter: d²/8 is the disk's ½·m·r², and d²/4 is the ring's
    /// m·r².
    /// </summary>
    public static float DiskMomentOfInertia(float mass, float diameter) => 0.125f * mass * diameter * diameter;

    public static float RingMomentOfInertia(float mass, float diameter) => 0.25f * mass * diameter * diameter;

    public static float CrankMomentOfInertia(float mass, float length) => 0.33333334f * mass * length * length;
    
    public static float PistonMomentOfInertia(float mass, float crankLength) => 0.16666667f * mass * crankLength * crankLength;

    /// <summary>
    /// Gives ½·I·ω² divided by 1000, and AngularSpeedFromEnergy is its inverse. Inertia 2000 with ω
    /// 1 gives energy 1, which maps back to ω 1.
    /// </summary>
    public static float EnergyFromAngularSpeed(float angularSpeed, float momentOfInertia) => 0.0005f * momentOfInertia * angularSpeed * angularSpeed;

    public static float AngularSpeedFromEnergy(float energy, float momentOfInertia) => (double) momentOfInertia == 0.0 ? 0.0f : Mathf.Sqrt(2000f * energy / momentOfInertia);
  }
}
