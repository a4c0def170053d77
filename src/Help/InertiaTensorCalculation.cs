/*
 * Works out a diagonal inertia tensor and a scalar moment of inertia from point masses placed
 * around a local centre of mass, and writes the tensor to a Rigidbody. Products of inertia are not
 * computed. RunUpdate, when RecalculationNeeded is set and no calculation is running, clears the
 * flag and has the main thread start a coroutine that yields after every 100 live moments.
 * CalculateIntertialTensorFast does the same sums in one call. Both paths, and SetInertialTensor,
 * end in Reapply, which writes to the body only when the change is large enough. CleanUp stops a
 * running coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  /// <summary>
  /// Handles the inertia tensor calculation as related to a vehicle's article. It updates it using <see cref="T:SeltaVel.Core.Help.IInertiaTensorCalculation" />
  /// extensions. It also handles the updating of the actual tensor on the rigidigbody of the vehicle asynchronously.
  /// </summary>
  public class InertiaTensorCalculation : IInertiaTensorCalculation
  {
    /// <summary>
    /// This holds the scaled tensor. It is zero until a calculation or SetInertialTensor fills it,
    /// and Reapply does nothing while it is zero.
    /// </summary>
    private Vector3d _inertiaTensor;
    private CoroutineController _slowRecalcCoroutine;
    private readonly Rigidbody _myRigidbody;

    /// <summary>
    /// RunUpdate clears this only when it can start a new run. A request set while a run is active
    /// therefore waits for the first RunUpdate after that run finishes.
    /// </summary>
    public bool RecalculationNeeded { get; set; }

    public MomentOfInertia MomentOfInertia { get; private set; } = MomentOfInertia.Zero;
    
    /// <summary>
    /// Stops the inertia recalcultion corountine. Do this on vehicle cleanup.
    /// </summary>
    public void CleanUp()
    {
      if (this._slowRecalcCoroutine == null)
        return;
      if (this._slowRecalcCoroutine.State != CoroutineState.Finished)
        this._slowRecalcCoroutine.Stop();
      this._slowRecalcCoroutine = null;
    }

    public InertiaTensorCalculation(Rigidbody r) => this._myRigidbody = r;

    /// <summary>
    /// Call this each loop. It calls a coroutine to asynchronously compute the new inertia tensor.
    /// </summary>
    public void RunUpdate(Vector3 localCom, IEnumerable<IMoment> moments)
    {
      if (!this.RecalculationNeeded)
        return;
      // A request that arrives while a run is active is left pending, not dropped.
      if (this._slowRecalcCoroutine == null || this._slowRecalcCoroutine.State == CoroutineState.Finished)
      {
        this.RecalculationNeeded = false;
        // The coroutine controller is stored only when the dispatched action runs on the main
        // thread. The iterator body, including the copy of the moments, does not start until the
        // coroutine first advances.
        GameEvents.Callbacks.DispatchToMainThread(() => this._slowRecalcCoroutine = CoroutineLaunch.StartThisCoroutineAndReturnController(this.IeCalculateInertialTensorSlow(localCom, moments)));
      }
    }

    // Coroutine that calculates the inertia tensor.
    private IEnumerator IeCalculateInertialTensorSlow(Vector3 lcom, IEnumerable<IMoment> moments) {
      double momentOfinertia = 0.0;
      double itX = 0.0;
      double itY = 0.0;
      double itZ = 0.0;
      int ii = 0;
      // Copying to a list means the loop works on a fixed snapshot across the frames in which it
      // yields.
      List<IMoment> momentsAsList = Enumerable.ToList(moments);
      foreach (IMoment moment in momentsAsList) {
        if (moment.IsAlive) {
          double mass = moment.GetTotalMassOfParts().Kg;
          double x = moment.LocalPosition.x - lcom.x;
          double y = moment.LocalPosition.y - lcom.y;
          double z = moment.LocalPosition.z - lcom.z;
          double x2 = x * x;
          double y2 = y * y;
          double z2 = z * z;
          double sqrMag = x2 + y2 + z2;
          // Each term uses the mass times the squared distance from that axis. For example, a 2 kg
          // mass at (1,2,0) from the centre adds 8 to X, 2 to Y and 10 to Z, and 10 to the scalar
          // moment.
          itX += mass * (y2 + z2);
          itY += mass * (x2 + z2);
          itZ += mass * (x2 + y2);
          momentOfinertia += sqrMag * mass;
          ++ii;
          // Only live moments are counted, so dead entries never cause a yield.
          if (ii % 100 == 0)
            yield return null;
        }
      }
      // The scaled sums are passed through Vectors.Max with Vector3d.One before they are stored.
      // The scalar moment gets neither the scale factor nor this floor.
      _inertiaTensor =
        Vectors.Max(
          new Vector3d(itX * PhysicsConstants.UniversalForceScaleFactor,
            itY * PhysicsConstants.UniversalForceScaleFactor,
            itZ * PhysicsConstants.UniversalForceScaleFactor), Vector3d.One);
      MomentOfInertia =
        new MomentOfInertia(momentOfinertia, MomentOfInertiaUnit.KgMSquared);
      Reapply();
    }

    /// <summary>
    /// Does the same sums as the coroutine, but all in the current call, with no yields and no
    /// snapshot list.
    /// </summary>
    public void CalculateIntertialTensorFast(Vector3 lcom, IEnumerable<IMoment> moments) {
      double tensorX = 0.0;
      double tensorY = 0.0;
      double tensorZ = 0.0;
      double momentOfInertia = 0.0;
      foreach (IMoment moment in moments) {
        if (moment.IsAlive) {
          double kg = moment.GetTotalMassOfParts().Kg;
          double dx = moment.LocalPosition.x - lcom.x;
          double dy = moment.LocalPosition.y - lcom.y;
          double dz = moment.LocalPosition.z - lcom.z;
          double dx2 = dx * dx;
          double dy2 = dy * dy;
          double dz2 = dz * dz;
          double sqrMagnitude = dx2 + dy2 + dz2;
          momentOfInertia += sqrMagnitude * kg;
          tensorX += kg * (dy2 + dz2);
          tensorY += kg * (dx2 + dz2);
          tensorZ += kg * (dx2 + dy2);
        }
      }
      MomentOfInertia = new MomentOfInertia(momentOfInertia, MomentOfInertiaUnit.KgMSquared);
      this._inertiaTensor =
        new Vector3d(tensorX * PhysicsConstants.UniversalForceScaleFactor,
          tensorY * PhysicsConstants.UniversalForceScaleFactor,
          tensorZ * PhysicsConstants.UniversalForceScaleFactor);
      this._inertiaTensor = Vectors.Max(this._inertiaTensor, Vector3d.One);
      this.Reapply();
    }

    /// <summary>
    /// The given value is stored as it is, with no scale factor and no floor, and then applied.
    /// </summary>
    public void SetInertialTensor(Vector3 inertialTensor)
    {
      this._inertiaTensor = new Vector3d(inertialTensor);
      this.Reapply();
      AdvLogger.LogInfo("Inertia tensor updated via the server", LogOptions.None);
    }

    /// <summary>
    /// Reapply this instance's inertia tensor to the constructs rigidbody.
    /// </summary>
    public void Reapply()
    {
      // Returns early when the tensor is zero or there is no body. Unity's overloaded Object
      // comparison also treats a destroyed Rigidbody as missing.
      if (this._inertiaTensor.IsZero || !((UnityEngine.Object) this._myRigidbody !=
            (UnityEngine.Object) null))
        return;
      float sqrMagnitude =
        (this._myRigidbody.inertiaTensor - this._inertiaTensor.ToSingle()).sqrMagnitude;
      // Small changes are skipped. A current tensor of (100,100,100) and a new one of
      // (100.5,100.5,100.5) differ by 0.75 squared, so the body is left alone.
      if ((double) sqrMagnitude <= 1.0)
        return;
      this._myRigidbody.inertiaTensor = this._inertiaTensor.ToSingle();
      // The rotation is reset to identity because the stored tensor holds only diagonal terms in
      // the body's local axes.
      this._myRigidbody.inertiaTensorRotation = Quaternion.identity;
    }
  }
}
