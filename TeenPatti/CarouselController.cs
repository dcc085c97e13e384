/*
 * Lays out dealer items on a horizontal ring and lets the player spin it to choose one. Each
 * item's angle is turned into an x position, scale, draw depth and alpha, so the item at 0 degrees
 * sits in front at full size. Up to eight items each hold a fixed place on the ring; with more,
 * eight slots are refilled from the full list as the ring turns. MoveIt rotates the ring while
 * dragging, and a small non-drag move starts a snap that LateUpdate eases to zero over frames. The
 * buy button tweens down while the ring moves and back up once it rests on a dealer other than the
 * current one. The chosen index is stored in PlayerPrefs under "DealerId", and InitiateItems must
 * run after OnEnable and before any movement.
 */
using TeenPatti.Helpers;
using TeenPatti.UiScripts;
using UnityEngine;

public class CarouselController : MonoBehaviour
{
    /// <summary>
    /// Half-width of the ring in the units getX works in; SetElement multiplies its result by 10 to
    /// get the local x position.
    /// </summary>
    public float Radius;
    [Range(0, 1)]
    public float LastAlpha;
    [Range(0, 1)]
    public float ScaleLast = 0.5f;
    [Range(200, 1000)]
    public int DepthFactor = 1000;
    /// <summary>
    /// Assigned in OnEnable, so it points to the most recently enabled carousel.
    /// </summary>
    public static CarouselController Instance = null;

    /// <summary>
    /// Current angle of each slot in degrees, kept in [0, 360) by SetElement; 0 is front centre and
    /// 180 is the back.
    /// </summary>
    private float[] _angles;

    public GameObject BuyButton;
    TweenPosition _buttonPosTweener;

    /// <summary>
    /// Index into _elements of the item at or heading to the front; LateUpdate and
    /// OnButtonClickHandler read it.
    /// </summary>
    private int _centerItemId = 0;

    /// <summary>
    /// These four counters are only used with more than eight items: each idchanger holds the
    /// _elements index of the item in the slot named by the matching currentid. The starting slots
    /// 5 and 3 match how InitiateItems fills the window.
    /// </summary>
    int _anticlockwiseidchanger = 4;
    int _clockwiseidchanger = 4;
    int _anticlockwisecurrentid = 5;
    int _clockwisecurrentid = 3;

    private Transform[] _elements;
    /// <summary>
    /// With more than eight items, the element shown in each of the eight ring slots.
    /// </summary>
    private Transform[] _currentEightElements;

    public GameObject uiTableDealer;

    /// <summary>
    /// Remaining snap rotation (only x is used) and, in _tempAngle, its value from the previous
    /// frame.
    /// </summary>
    private Vector3 tempAngle = new Vector3();
    private float _tempAngle = 0f;

    /// <summary>
    /// Only the sign is read: the direction of the last movement, which decides where
    /// CenterElignment snaps.
    /// </summary>
    private float _x = 1;
    public float Speed = 20;

    #region init
    public void OnEnable()
    {
        BuyButton.transform.localPosition = new Vector3(0, -450, 0);
        Instance = this;
        _currentEightElements = null;
        _elements = null;
        shouldMoveCarosel = false;

        _anticlockwiseidchanger = 4;
        _clockwiseidchanger = 4;
        _anticlockwisecurrentid = 5;
        _clockwisecurrentid = 3;
    }

    /// <summary>
    /// Spreads items evenly, rotates the saved or downloading dealer to the front and fills the
    /// window. Example: five items give angles 0, 72, 144, 216 and 288; a saved DealerId of 2 gives
    /// first = 360 - 144 = 216, so item 2 lands on 360, which wraps to 0 at the front.
    /// </summary>
    public void InitiateItems(Transform[] myElements)
    {
        _elements = myElements;
        float angel = 0;
        if (_elements.Length <= 8)
        {
            angel = 360f / _elements.Length;
            _angles = new float[_elements.Length];
            for (int i = 0; i < _elements.Length; i++)
            {
                _angles[i] = i * angel;
            }
        }
        else
        {
            angel = 45;
            _angles = new float[8];
            _currentEightElements = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                _angles[i] = i * angel;
            }
        }

        _buttonPosTweener = BuyButton.GetComponent<TweenPosition>();
        // The button is set up to show only when the first item is not the dealer already in use.
        if (_elements[0].GetComponent<DealerItem>().dealerName.GetComponent<UILabel>().text.ToString() != TeenPattiViewController.Instance.currentDealerName)
        {
            InitialiseButton();
        }
        SetID();

        float first = 0;
        int dealerId = PlayerPrefs.GetInt("DealerId");
        if (dealerId > 0)
        {
            first = 360 - angel * dealerId;
        }



        // A dealer still downloading wins over the saved one; its ID comes from the item named
        // "Dealer_" plus its name.
        if (DealerDownloadManager.Instance.IsDownloading)
        {
            string dealerName = DealerDownloadManager.Instance.DealerName;
            dealerId = uiTableDealer.transform.Find("Dealer_" + dealerName).GetComponent<MyDragObject>().ID;
            first = 360 - angel * dealerId;
        }

        _centerItemId = dealerId;
        if (_elements.Length <= 8)
        {
            SetElement(first);
        }
        else
        {
            foreach (var element in _elements)
            {
                element.gameObject.SetActive(false);
            }

            // The window is filled from three items before the chosen one. Example: 12 items and
            // dealerId 10 give slots 5, 6, 7, 0, 1, 2, 3, 4 holding items 7, 8, 9, 10, 11, 0, 1,
            // 2, so item 10 takes slot 0 at the front, and the counters start at 7 (slot 5) and 1
            // (slot 3).
            _anticlockwiseidchanger = dealerId - 3;
            if (_anticlockwiseidchanger < 0)
            {
                _anticlockwiseidchanger += _elements.Length;
            }

            _clockwiseidchanger = dealerId + 3;
            if (_clockwiseidchanger >= _elements.Length)
            {
                _clockwiseidchanger -= _elements.Length;
            }

            int j = 5;
            int k = _anticlockwiseidchanger;
            for (int i = 0; i < 8; i++)
            {
                if (j > 7)
                {
                    j = 0;
                }
                if (k > (_elements.Length - 1))
                {
                    k = 0;
                }
                _elements[k].gameObject.SetActive(true);
                _currentEightElements[j] = _elements[k];
                k++;
                j++;
            }

     
            // No rotation here, only the first layout of the eight slots.
            SetElement(0);
        }
    }

    /// <summary>
    /// IDs equal array positions, which lets _centerItemId, click handlers and PlayerPrefs use the
    /// same number.
    /// </summary>
    private void SetID()
    {
        for (int i = 0; i < _elements.Length; i++)
        {
            _elements[i].GetComponent<MyDragObject>().ID = i;
        }
    }

    #endregion



    #region Method
    /// <summary>
    /// Front is angle 0 (z = Radius) and back is 180. With ScaleLast 0.5: angle 0 gives x 0 and
    /// scale 1, 90 gives x = Radius and scale 0.75, 180 gives scale 0.5; alpha moves from 1 to
    /// LastAlpha the same way.
    /// </summary>
    void getX(float angle, out float x, out float scale, out float alpha)  // 0-360
    {         
        float z = Radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        x = Radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        scale = ScaleLast + (1 - ScaleLast) * (z + Radius) / (2 * Radius);            
        alpha = LastAlpha + (1 - LastAlpha) * (z + Radius) / (2 * Radius);
    }

    /// <summary>
    /// The ratio is clamped so asin stays defined, so one call can turn the ring by at most 90
    /// degrees either way.
    /// </summary>
    float getAngle(float x)
    {
        float q = Mathf.Clamp(x / Radius , -1, 1);
        return Mathf.Asin(q) * Mathf.Rad2Deg;
    }

    public bool shouldMoveCarosel
    {
        get;
        set;
    }

    /// <summary>
    /// The drag delta is scaled by Speed and turned into an angle. Example: Radius 100, Speed 20, x
    /// 2 gives asin(0.4) of about 23.6 degrees. A drag cancels any snap that is running; otherwise
    /// an active snap blocks the input.
    /// </summary>
    public void MoveIt(float x, bool isDragging)
    {
        SendDownButton();
        if (isDragging)
        {
            shouldMoveCarosel = false;
        }

        if (shouldMoveCarosel)
        {
            return;
        }
        x *= Speed;

        x = getAngle(x);

        if (float.IsNaN(x))
        {
            return;
        }

        // Flips the sign of _x to match this move while its size stays 1.
        _x = x < 0 ? -Mathf.Abs(_x) : Mathf.Abs(_x);
        // A release moving one degree or less starts the snap; larger moves still rotate the ring.
        if (Mathf.Abs(x) <= 1f && isDragging == false)
        {
            CenterElignment();
        }
        else
        {
            SetElement(x);
        }
    }


    /// <summary>
    /// Snaps on in the direction of travel. Moving forward, the largest angle is the next item to
    /// reach the front: with angles 10, 82, 154, 226 and 298 it picks 298 and rotates by +62.
    /// Moving back, it picks the smallest, 10, and rotates by -10.
    /// </summary>
    private void CenterElignment()
    {
        if (shouldMoveCarosel)
        {
            return;
        }

        if (_x > 0)
        {
            tempAngle.x = 0;
            for (int i = 0; i < _angles.Length; i++)
            {
                if (_angles[i] > tempAngle.x)
                {
                    tempAngle.x = _angles[i];
                    _centerItemId = _elements.Length <= 8 ? i : _currentEightElements[i].GetComponent<MyDragObject>().ID;
                }
            }
            tempAngle.x = 360 - tempAngle.x;
        }
        else
        {
            tempAngle.x = 360f;
            for (int i = 0; i < _angles.Length; i++)
            {
                if (_angles[i] < tempAngle.x)
                {
                    tempAngle.x = _angles[i];
                    _centerItemId = _elements.Length <= 8 ? i : _currentEightElements[i].GetComponent<MyDragObject>().ID;
                }
            }
            tempAngle.x = -tempAngle.x;
        }
        _tempAngle = tempAngle.x;
        shouldMoveCarosel = true;
        PlayerPrefs.SetInt("DealerId",_centerItemId);
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Adds the angle to every slot, wraps it into [0, 360) and applies the projected position,
    /// scale, depth and alpha.
    /// </summary>
    void SetElement(float samllAngel)
    {
        if (_elements.Length <= 8)
        {
            for (int i = 0; i < _elements.Length; i++)
            {
                _angles[i] += samllAngel;
                _angles[i] = _angles[i] % 360;

                if (_angles[i] < 0) _angles[i] = _angles[i] + 360;

                float x, scale, alpha;
                getX(_angles[i], out x, out scale, out alpha);
                _elements[i].localScale = new Vector3(scale, scale, scale);                
                _elements[i].GetComponent<MyDragObject>().SetDepth(scale * DepthFactor);                
                _elements[i].GetComponent<UIWidget>().alpha = alpha;
                x = x * 10;
                _elements[i].localPosition = new Vector3(x, 0, 0);
            }
        }
        else
        {
            if (samllAngel > 0f)
            {
                // When the slot before the back passes 225 degrees, both slot pointers step back
                // one and the slot now nearest the back is given the previous item in the list,
                // keeping its scale and angle. This lets more than eight items pass through eight
                // slots.
                if (_angles[_anticlockwisecurrentid] > 225)
                {
                    _anticlockwisecurrentid -= 1;
                    _clockwisecurrentid -= 1;
                    _anticlockwiseidchanger -= 1;
                    if (_anticlockwisecurrentid < 0)
                    {
                        _anticlockwisecurrentid += 8;
                    }
                    if (_clockwisecurrentid < 0)
                    {
                        _clockwisecurrentid += 8;
                    }
                    int i = _anticlockwisecurrentid;

                    var scale = _currentEightElements[i].localScale.x;
                    var alpha = _currentEightElements[i].GetComponent<UIWidget>().alpha;
                    var currAngle = _currentEightElements[i].GetComponent<MyDragObject>().CurrentAngle;

                    _currentEightElements[i].gameObject.SetActive(false);

                    if (_anticlockwiseidchanger < 0)
                    {
                        _anticlockwiseidchanger += _elements.Length;
                    }
                    _currentEightElements[i] = _elements[_anticlockwiseidchanger];
                    _currentEightElements[i].gameObject.SetActive(true);

                    _currentEightElements[i].localScale = new Vector3(scale, scale, scale);
                    _currentEightElements[i].GetComponent<MyDragObject>().SetDepth(scale * DepthFactor);
                    _currentEightElements[i].GetComponent<UIWidget>().alpha = scale;
                    _currentEightElements[i].GetComponent<MyDragObject>().CurrentAngle = currAngle; 
                    
                    _clockwiseidchanger--;
                    if (_clockwiseidchanger < 0)
                    {
                        _clockwiseidchanger += _elements.Length;
                    }
                }
            }
            else if (samllAngel < 0f)
            {
                // The mirror case: once the slot after the back drops below 135 degrees, the
                // pointers step forward and that slot takes the next item from the clockwise side.
                if (_angles[_clockwisecurrentid] < 135)
                {
                    _anticlockwisecurrentid++;
                    _clockwisecurrentid++;
                    _clockwiseidchanger++;

                    if (_anticlockwisecurrentid >= 8)
                    {
                        _anticlockwisecurrentid -= 8;
                    }
                    if (_clockwisecurrentid >= 8)
                    {
                        _clockwisecurrentid -= 8;
                    }

                    int i = _clockwisecurrentid;

                    var scale = _currentEightElements[i].localScale.x;
                    var alpha = _currentEightElements[i].GetComponent<UIWidget>().alpha;
                    var currAngle = _currentEightElements[i].GetComponent<MyDragObject>().CurrentAngle;

                    _currentEightElements[i].gameObject.SetActive(false);

                    if (_clockwiseidchanger >= _elements.Length)
                    {
                        _clockwiseidchanger -= _elements.Length;
                    }
                    _currentEightElements[i] = _elements[_clockwiseidchanger];
                    _currentEightElements[i].gameObject.SetActive(true);

                    _currentEightElements[i].localScale = new Vector3(scale, scale, scale);
                    _currentEightElements[i].GetComponent<MyDragObject>().SetDepth(scale * DepthFactor);
                    _currentEightElements[i].GetComponent<UIWidget>().alpha = scale;
                    _currentEightElements[i].GetComponent<MyDragObject>().CurrentAngle = currAngle; 
                    
                    
                    _anticlockwiseidchanger++;
                    if (_anticlockwiseidchanger >= _elements.Length)
                    {
                        _anticlockwiseidchanger -= _elements.Length;
                    }
                }
            }

            // The angles are updated after any swap, so a refilled slot is laid out in this same
            // call.
            for (int i = 0; i < 8; i++)
            {
                _angles[i] += samllAngel;
                _angles[i] = _angles[i] % 360;

                if (_angles[i] < 0) _angles[i] = _angles[i] + 360;

                float x, scale, alpha;
                getX(_angles[i], out x, out scale, out alpha);
                _currentEightElements[i].localScale = new Vector3(scale, scale, scale);
                _currentEightElements[i].GetComponent<MyDragObject>().SetDepth(scale * DepthFactor);
                _currentEightElements[i].GetComponent<UIWidget>().alpha = alpha;
                _currentEightElements[i].GetComponent<MyDragObject>().CurrentAngle = _angles[i];
                
                x = x * 10;
                _currentEightElements[i].localPosition = new Vector3(x, 0, 0);
            }
            
        }        
    }

    /// <summary>
    /// Runs the snap: each frame tempAngle is eased toward zero, and only the change since the
    /// previous frame is applied, so all steps together add up to the rotation chosen at the start.
    /// </summary>
    void LateUpdate()
    {
        if(shouldMoveCarosel)
        {
            // Under 0.1 degrees the leftover is applied in one step so the total stays exact, the
            // snap ends, and the buy button comes back up if the front dealer is not the current
            // one.
            if(Mathf.Abs(tempAngle.x) <= 0.1f)
            {
                if (_elements[_centerItemId].GetComponent<DealerItem>().dealerName.GetComponent<UILabel>().text.ToString() != TeenPattiViewController.Instance.currentDealerName)
                {
                    SendUpButton();
                }
                isButtonGoinDown = false;
                shouldMoveCarosel = false;
                tempAngle.x = _tempAngle;
                SetElement(tempAngle.x);
                return;
            }

            // Example: tempAngle 62 with a 0.02 s frame moves a tenth of the way to 55.8, so
            // SetElement turns the ring by 6.2 this frame.
            tempAngle = Vector3.Lerp(tempAngle, new Vector3(0, 0, 0), 5f * Time.deltaTime);

            SetElement(_tempAngle - tempAngle.x);

            _tempAngle = tempAngle.x;
        }
    }
    #endregion


    #region PublicMethods

    /// <summary>
    /// The clicked ID is saved even while a snap is already running and the click is ignored.
    /// </summary>
    public void OnItemClickHandler(int id, float currentAngle)
    {
        PlayerPrefs.SetInt("DealerId", id);
        if (shouldMoveCarosel)
        {
            return;
        }

        float angle = 0f;
        if (_elements.Length <= 8)
        {
            angle = _angles[id];
        }
        else
        {
            angle = currentAngle;
        }
        _centerItemId = id;

        // Takes the shorter way round: an item at 72 degrees turns by -72, and one at 288 turns by
        // +72.
        if (angle <= 180)
        {
            tempAngle.x = -angle;
        }
        else
        {
            tempAngle.x = 360f - angle;
        }

        _tempAngle = tempAngle.x;
        SendDownButton();
        shouldMoveCarosel = true;
    }

    #endregion

    /// <summary>
    /// Puts the button in its raised position at -300 and points the tween from there to -450, so
    /// PlayForward lowers it and PlayReverse raises it.
    /// </summary>
    void InitialiseButton()
    {
        _buttonPosTweener = BuyButton.GetComponent<TweenPosition>();
        BuyButton.GetComponent<UIButton>().isEnabled = true;
        BuyButton.transform.localPosition = new Vector3(0, -300, 0);
        _buttonPosTweener.from = new Vector3(0, -300, 0);
        _buttonPosTweener.to = new Vector3(0, -450, 0);
        _centerItemId = 0;
        isButtonGoinDown = false;
    }

    public bool isButtonGoinDown
    {
        get;
        set;
    }

    /// <summary>
    /// Lowers and disables the button once; the flag stops the tween from replaying on every drag
    /// frame.
    /// </summary>
    private void SendDownButton()
    {
        if (isButtonGoinDown)
            return;

        _buttonPosTweener.PlayForward();
        BuyButton.GetComponent<UIButton>().isEnabled = false;
        isButtonGoinDown = true;
    }

    /// <summary>
    /// Only works if the button was lowered, so the tween never reverses from the raised position.
    /// </summary>
    private void SendUpButton()
    {
        if (!isButtonGoinDown)
            return;
        _buttonPosTweener.PlayReverse();
        BuyButton.GetComponent<UIButton>().isEnabled = true;
        isButtonGoinDown = false;
    }

    /// <summary>
    /// Buys whichever item the carousel last centred or had clicked.
    /// </summary>
    public void OnButtonClickHandler()
    {
        _elements[_centerItemId].GetComponent<DealerItem>().onBuyPressed();
    }
}
