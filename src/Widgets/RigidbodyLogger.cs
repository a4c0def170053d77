/*
 * Snapshots a Rigidbody's velocity, rotation and position on each LogPosRotVel call, and
 * ResetPosRotVel writes that snapshot back onto the body. After a reset, the next LogPosRotVel
 * reapplies the saved velocity and rotation instead of sampling them and takes only a fresh
 * position. Normal sampling resumes on the call after that.
 */
using UnityEngine;
namespace SeltaVel.Core.Widgets
{
    public class RigidbodyLogger
    {
        private readonly Rigidbody _rigidbody;
        public Vector3 _v;
        private Quaternion _r;
        private Vector3 _p;
        private bool _resetLastFrame;
        
        public RigidbodyLogger(Rigidbody rigidbodyToLog) {
            _rigidbody = rigidbodyToLog;
        }
        
        public void LogPosRotVel() {
            if (!_resetLastFrame) {
                _v = this._rigidbody.velocity;
                _r = this._rigidbody.rotation;
                _p = this._rigidbody.position;
            }
            else {
                _resetLastFrame = false;
                _rigidbody.velocity = _v;
                _rigidbody.rotation = _r;
                _p = this._rigidbody.position;
            }
        }
        
        public void ResetPosRotVel() {
            _rigidbody.velocity = _v;
            _rigidbody.rotation = _r;
            _rigidbody.position = _p;
            _resetLastFrame = true;
        }
    }
}
