/*
 * Lays out five text faces on a box and sizes each face's lettering to fit its width.
 * SetSizePositionRotation moves the cube to a bounding box and, only when the size changes, places
 * the faces and clears the remembered strings. The SetText methods then write a TextMesh and scale
 * it by face width over character count. Awake must run first so the face children are found.
 */
using SeltaVel.Core.Geometry;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// A Cube with 3d text on it.
    /// </summary>
    public class TextCube : MonoBehaviour
    {

        /// <summary>
        /// Assigning the current value does nothing; any other value switches the GameObject on or
        /// off to match.
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if(_active == value)
                    return;

                gameObject.SetActive(value);
                _active = value;
            }
        }

        /// <summary>
        /// Starts true so that Awake's assignment of false really deactivates the object.
        /// </summary>
        private bool _active = true;


        #region Transforms

        private Transform _left;
        private Transform _right;
        private Transform _up;
        private Transform _forward;
        private Transform _back;

        private Transform _myTransform;

        #endregion


        private string _leftText = "";
        private string _rightText = "";
        private string _upText = "";
        private string _forwardText = "";
        private string _backText = "";

        private Vector3 _size;

        /// <summary>
        /// Converts face width per character into text scale; see the worked value under LeftScale.
        /// </summary>
        private float _scaleMultiplier = .165f;
        
        /// <summary>
        /// Sets up Transforms
        /// </summary>
        public void Awake()
        {
            _myTransform = transform;
            // Each face must be a direct child with exactly this name. Find returns null
            // otherwise, and the later positioning calls would throw.
            _left = _myTransform.Find("left face");
            _right = _myTransform.Find("right face");
            _up = _myTransform.Find("up face");
            _forward = _myTransform.Find("forward face");
            _back = _myTransform.Find("back face");
            // The cube stays hidden until something sets Active to true.
            Active = false;
        }
        public void Start()
        {

        }

        /// <summary>
        /// Set the size, position and rotation of the text cube
        /// </summary>
        /// <param name="b"></param>
        public void SetSizePositionRotation(BoundingBox b)
        {
            // Set Position and Rotation
            _myTransform.position = b.P;
            _myTransform.rotation = b.R;
            // Position and rotation are applied on every call, but the layout below is skipped
            // when the size is unchanged.
            var s = b.S;

            //Only update size when it changes
            if (s == _size)
                return;

            // Clear the text
            _leftText = "";
            // Forgetting the strings lets the next SetText call with the same text get past the
            // equality check and rescale for the new size.
            _rightText = "";
            _upText = "";
            _forwardText = "";
            _backText = "";

            var sx = s.x;
            var sy = s.y;
            var sz = s.z;


            // Faces are 1mx1m by default
            // X = Forward and Back
            // Y = Up and down - 
            // Z = Left and Right

            _left.localPosition = b.LocalCentreCentreLeft;
            // Faces are placed at the box's local face centres, measured from the cube's own
            // transform.
            _right.localPosition = b.LocalCentreCentreRight;
            _forward.localPosition = b.LocalFrontCentreCentre;
            _back.localPosition = b.LocalBackCentreCentre;
            _up.localPosition = b.LocalCentreTopCentre;
            // Left and right span depth z by height y, while forward and back span x by y. The up
            // face is moved but not resized here.
            _left.localScale = new Vector3(sz, sy, 1);
            _right.localScale = new Vector3(sz, sy, 1);
            _forward.localScale = new Vector3(sx, sy, 1);
            _back.localScale = new Vector3(sx, sy, 1);

            // The size is stored only after the layout, so a later call with the same size returns
            // early.
            _size = new Vector3(sx, sy, sz);


        }
        //works out the sizes of things for some reason....
        private int LeftChars
        {
            get
            {
                return _leftText.Length;
            }
        }
        private float LeftScale
        {
            get
            {
                // For example, with size.z of 2 and the text "HELLO", 0.165 × 2 / 5 gives a scale
                // of 0.066.
                return (_scaleMultiplier * _size.z) / LeftChars;
            }
        }

        private int RightChars
        {
            get
            {
                return _rightText.Length;
            }
        }
        private float RightScale
        {
            get
            {
                return (_scaleMultiplier * _size.z) / RightChars;
            }
        }

        private int UpChars
        {
            get
            {
                return _upText.Length;
            }
        }
        private float UpScale
        {
            get
            {
                // Up, forward and back use width x, while left and right use z.
                return (_scaleMultiplier * _size.x) / UpChars;
            }
        }


        private int ForwardChars
        {
            get
            {
                return _forwardText.Length;
            }
        }
        private float ForwardScale
        {
            get
            {
                return (_scaleMultiplier * _size.x) / ForwardChars;
            }
        }

        private int BackChars
        {
            get
            {
                return _backText.Length;
            }
        }
        private float BackScale
        {
            get
            {
                return (_scaleMultiplier * _size.x) / BackChars;
            }
        }

        public void SetTextLeft(string newText)
        {
            // Repeating the current text returns early and leaves the face's scale untouched.
            if (newText == _leftText)
                return;
            _leftText = newText;
            _left.GetComponent<TextMesh>().text = _leftText;
            // Replaces the size-based face scale from the layout with a uniform text scale; z
            // stays 1.
            _left.localScale = new Vector3(LeftScale, LeftScale, 1);
        }

        public void SetTextRight(string newText)
        {
            if (newText == _rightText)
                return;
            _rightText = newText;
            _right.GetComponent<TextMesh>().text = _rightText;
            _right.localScale = new Vector3(RightScale, RightScale, 1);
        }

        public void SetTextUp(string newText)
        {
            if (newText == _upText)
                return;
            _upText = newText;
            _up.GetComponent<TextMesh>().text = _upText;
            _up.localScale = new Vector3(UpScale, UpScale, 1);
        }

        public void SetTextForward(string newText)
        {
            if (newText == _forwardText)
                return;

            _forwardText = newText;
            _forward.GetComponent<TextMesh>().text = _forwardText;
            _forward.localScale = new Vector3(ForwardScale, ForwardScale, 1);
        }

        public void SetTextBack(string newText)
        {
            if (newText == _backText)
                return;

            _backText = newText;
            _back.GetComponent<TextMesh>().text = _backText;
            _back.localScale = new Vector3(BackScale, BackScale, 1);
        }
    }
}
