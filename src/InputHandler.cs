using UnityEngine;

/// <summary>
/// Responsible for handling input.
/// </summary>
public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// Possible directions of a swipe on the device.
    /// If you are adding or removing enum entries, please take care to update the GetDirectionVector(Direction) method.
    /// </summary>
    public enum Direction
    {
        NONE, LEFT, RIGHT, UP, DOWN
    };

    [HideInInspector]
    public bool inputEnabled = true;

    private GameManager _gameManager;
    /// <summary>
    /// A single slot shared by all touches, so with several fingers down a later Began overwrites
    /// the start point of an earlier touch.
    /// </summary>
    private Vector2 _lastTouchBeganPosition;
    /// <summary>
    /// True only when the Began phase already selected a new piece; Ended then skips OnClick so
    /// that touch does not act as a second click that deselects it.
    /// </summary>
    private bool _touchStartCausedClick;

    void Start()
    {
        
        // Cached once in Start, so ProcessInput must not run before this component's Start has set
        // it.
        _gameManager = GameManager.GetInstance();
        
    }

    /// <summary>
    /// With no touches the mouse is read instead, and a mouse press always counts as a click, since
    /// swipes are only detected for touches.
    /// </summary>
    private void HandleLevelInput()
    {

        // If we are on an editor, without touch
        if (Input.touchCount < 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnClick(Input.mousePosition);
            }
        }
        else
        {
            // Every touch in the frame is handled in order, so two touches ending together can
            // both extend or select.
            for (int i = 0; i < Input.touchCount; i++)
            {
                // browse to the first touch that triggered this event
                Touch touch = Input.GetTouch(i);

                // create a vector from this touch
                Vector3 touchVector = new Vector3(touch.position.x, touch.position.y, 0);

                // if we touched the screen
                if (touch.phase == TouchPhase.Began)
                {
                    
                    // save this touch for comparison for swipes
                    _lastTouchBeganPosition = touch.position;
                    
                    // notify touch start
                    OnTouchStarted(touchVector);
                }
                // if we untouched the screen
                else if (touch.phase == TouchPhase.Ended)
                {
                    
                    // get the distance since last touch
                    bool hasMoveRequiredDistance = (touch.position - _lastTouchBeganPosition).magnitude > GetMinimumSwipeScreenDistance();
                    
                    // if the touch distance since last time isnt enough to be a swipe
                    if ( !hasMoveRequiredDistance )
                    {

                        // Handle the static touch, treated as a click, only if we are not touching a transform which was just selected
                        if (!_touchStartCausedClick)
                        {
                            // The touchVector passed here has z = 0, which
                            // ConvertScreenToWorldPosition relies on through
                            // Camera.main.ScreenToWorldPoint.
                            OnClick(touchVector);
                        }

                    }
                    // if it is a swipe
                    else
                    {

                        // find the swipe direction
                        Direction swipeDirection = CalculateDirection(touch.position, _lastTouchBeganPosition);
                        
                        // handle this swipe
                        OnSwipe(swipeDirection, touchVector);

                    }

                }

            }
        }

    }
    
    /// <summary>
    /// Handle when the screen has been touched (In an editor, also the click event).
    /// Click event can not be detected here if we are handling touch and not mouse input, since it needs to check also if the user didnt made a swipe.
    /// </summary>
    private void OnClick(Vector3 position)
    {
        
        // find what is the transform under the click
        Transform touchedTransform = GetTransformClosestToScreenPosition(position);
        
        // if we touched the piece
        if (touchedTransform != null)
        {

            // A nearby piece takes priority over a board tap, even when a direction is being
            // selected.
            OnElementClick(touchedTransform);

        }
        // check if we touched the blank screen board
        else if (IsScreenPositionInsideBoard(position))
        {
            
            // A board tap can also extend the selected piece, in the direction from the piece to
            // the tapped cell.
            OnBoardTouched(position);

        }

    }

    /// <summary>
    /// Handle when there was a initial touch but we havent processed the input result yet.
    /// </summary>
    private void OnTouchStarted(Vector3 position)
    {
        // Find what is the transform under the click
        Transform touchedTransform = GetTransformClosestToScreenPosition(position);

        // Find what was the last transform clicked
        Transform selectedTransform = _gameManager.GetSelectedTransform();
        
        // If this transform is new, execute the click candidate event
        if( touchedTransform != null && touchedTransform != selectedTransform )
        {

            // Notify to handle the click candidate touch
            OnElementClick(touchedTransform);

            // Save that this transform has caused a click event
            _touchStartCausedClick = true;

        }
        // If this is a input which is holding the previous transform
        else 
        {
            // A touch that begins on the already selected piece, or on empty space, leaves the
            // final decision to the Ended phase.
            _touchStartCausedClick = false;
        }

    }

    
    /// <summary>
    /// Handle when the player has swiped on the screen (In an editor, also have released the mouse button).
    /// </summary>
    private void OnSwipe(Direction direction, Vector3 position)
    {
        // find if there is a transform which was touched
        Transform selectedTransform = _gameManager.GetSelectedTransform();

        // find if we are on a state which is possible to seleect a direction
        bool isSelectingDirection = _gameManager.IsSelectingDirection();
        
        // if we were selecting a transform
        if (selectedTransform != null && isSelectingDirection && IsScreenPositionInsideBoard(position))
        {

            // but check if it is already extended (Avoid double taps to flip the direction)
            if( !selectedTransform.GetComponent<Box>().DidExtension )
            {

                // get the direction from where we extended the screen
                Vector3 swipeDirection = GetDirectionVector(direction);
                
                // Let the box extend in the direction of the touch
                selectedTransform.GetComponent<Box>().Extend(swipeDirection);

                // Set it to not select a direction.
                _gameManager.SetSelectingDirection(false);

                // Mark the player has played once
                _gameManager.PlayerPlayedAPiece = true;

                // Play an sound
                _gameManager.soundManager.PlayExtendedBoxSound();

            }

        }
        
    }
    
    /// <summary>
    /// Notify this piece was clicked. This is the transform in which the mouse is clicked on an editor, but can be a transform which we just clicked on a device (Either by a sudden click or on a touch).
    /// </summary>
    private void OnElementClick(Transform touchedTransform)
    {   

        // Remove any possible previous preview
        _gameManager.RemovePreviews();

        // Find if the player had already selected something
        Transform selectedTransform = _gameManager.GetSelectedTransform();

        // Check if the player clicked on the selected transform
        if (selectedTransform == touchedTransform)
        {

            // Tapping the selected piece again clears the selection, the direction mode and any
            // running finish animation together.
            _gameManager.SetSelected(null);
            _gameManager.SetSelectingDirection(false);
            _gameManager.CancelFinishBlockAnimation();

        }
        // The player is touching a different transform
        else
        {
            
            // Set this new transform as selected
            _gameManager.SetSelected(touchedTransform);
            // Direction mode is switched on before Preview so that a following swipe or board tap
            // may extend this piece.
            _gameManager.SetSelectingDirection(true);
            
            // Notify the piece it has been clicked.
            touchedTransform.GetComponent<Box>().Preview();

        }

        // Add starting tutorial.
        if( _gameManager.playerData.UnlockedLevel < 2 && _gameManager.tutorialManager.mustPlayFromBeginnig )
        {
            // The tutorial coroutine runs on this component, so disabling this object stops it.
            StartCoroutine(_gameManager.tutorialManager.pressPieceTutorial());
        }

    }
    
    /// <summary>
    /// Notify that the board was clicked on a point.
    /// </summary>
    private void OnBoardTouched(Vector3 position)
    {
        
        // if we are in the board, and we are selecting a direction for a box
        Transform selectedTransform = _gameManager.GetSelectedTransform();
        
        // Read before the extension below can turn it off, so the tutorial check further down sees
        // the state from before this tap.
        bool isSelectingDirection = _gameManager.IsSelectingDirection();
        
        // DidExtension blocks a second extension, so each box extends at most once.
        if(selectedTransform != null && isSelectingDirection && IsScreenPositionInsideBoard(position) && !selectedTransform.GetComponent<Box>().DidExtension)
        {
            
            // check if we pressed on a direction
            Vector3 newPosition = ConvertScreenToWorldPosition(position) - selectedTransform.position;
            
            // check if this is a swipe
            bool isSwipe = newPosition.magnitude > GetMinimumSwipeWorldDistance();
            
            // if this is a swipe
            if( isSwipe )
            {

                // get the swipe direction
                Direction swipeDirection = CalculateDirection(ConvertScreenToWorldPosition(position), selectedTransform.position);
                
                Vector3 direction = GetDirectionVector(swipeDirection);

                Box box = selectedTransform.GetComponent<Box>();

                // Let the box extend in the direction of the touch
                box.Extend(direction);

                // Set it to not select a direction.
                _gameManager.SetSelectingDirection(false);

                // Mark the player has played once
                _gameManager.PlayerPlayedAPiece = true;

                // Play an sound
                _gameManager.soundManager.PlayExtendedBoxSound();

            }

        }
        
        // Add tutorial maybe
        if(_gameManager.playerData.UnlockedLevel == 1 && IsScreenPositionInsideBoard(position) && !isSelectingDirection && _gameManager.tutorialManager.modes == TutorialManager.Modes.tap)
        {

            // Only shown when the tap did not start in direction mode, on unlocked level 1.
            StartCoroutine(_gameManager.tutorialManager.secondLevelTutorial());
        }

    }
    
    /// <summary>
    /// Procces the input. Called every frame.
    /// </summary>
    public void ProcessInput()
    {
        // if we are disabled to process the input, return
        if (!_gameManager.inputHandler.inputEnabled)
        {
            return;
        }

        // Screens other than level and menu ignore all input here.
        switch (_gameManager.screens)
        {
            
        //Level states
        case GameManager.Screens.level:
            HandleLevelInput();
            break;
            
        //Home
        case GameManager.Screens.menu:
            // Escape maps to the Android back button, so back on the menu quits the application.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
            break;
            
        }
        
    }

    
    /// <summary>
    /// Set if this script shall process inputs or not.
    /// </summary>
    public void SetInputEnabled(bool enabled)
    {

        inputEnabled = enabled;

    }

    /// <summary>
    /// Gets the minimum swipe screen distance in pixels to be considered as a swipe.
    /// </summary>
private float GetMinimumSwipeScreenDistance()
{
    // Set MINIMUM_SWIPE_SCREEN_PORTION to a value between 0 and 1,
    // The MINIMUM_SWIPE_SCREEN_PORTION is the minimum value of the screen height/width where a swipe is recognized.
    // Think of it as: 0 means no swipe is required to touching the screen, a static in place touch is considered as a swipe.
    //                 0.3 means on a 16/9 device, with 1920 pixels in height, the swipe must travel 0.3 * 1920 pixels (that is, 576 pixels) in order to be considered as a swipe.
    const float MINIMUM_SWIPE_SCREEN_PORTION = 0.1f;
    // Scales with the shorter screen side: on 1080 x 1920 the threshold is 1080 * 0.1 = 108
    // pixels.
    return Mathf.Min(Screen.width, Screen.height) * MINIMUM_SWIPE_SCREEN_PORTION;
}

    /// <summary>
    /// Gets the minimum swipe world distance in the world type type to be considered as a swipe.
    /// </summary>
    private float GetMinimumSwipeWorldDistance()
    {
        // The smaller MINIMUM_SWIPE_WORLD_DISTANCE is, the smaller the swipe must travel in terms of of world distance in the game board.
        // This value must have to be and positive value higher than zero.
        const float MINIMUM_SWIPE_WORLD_DISTANCE = 0.5f;
        
        // Measured in world units from the selected piece's centre, so a tap within 0.5 of the
        // piece is not a direction.
        return MINIMUM_SWIPE_WORLD_DISTANCE;
    }

    /// <summary>
    /// Calculates the swipe direction based on a end position and a start position.
    /// </summary>
    private Direction CalculateDirection(Vector2 endPosition, Vector2 startPosition)
    {
            
        // get the distance between the 2 vectors
        Vector2 distance = endPosition - startPosition;
        
        // return none if the length of the swipe is zero. THis avoids possible divisions by zero which can occur
        // when the user touches the screen but not swipe.
        if( distance.magnitude == 0 )
        {
            // A zero vector has no major axis, so NONE is returned and GetDirectionVector maps it
            // to Vector3.zero.
            return Direction.NONE;
        }

        // now calculate the direction.
        // we want to separate the swipe direction in 4 possible directions, in relation to the start position.
        // We are really not interested in the angle themselvs, but in the absolute values of the x and y components of the distance vector.
        // The component which has greater absolute value is the direction we are searching for.
        float absX = (distance.x >= 0 ? distance.x : -distance.x);
        float absY = (distance.y >= 0 ? distance.y : -distance.y);
        
        // Ties (absX == absY) fall to the vertical branch; for example (3, 3) gives UP and (-3,
        // -3) gives DOWN.
        Direction swipeDirection =
            absX > absY ? (distance.x >0 ? Direction.RIGHT : Direction.LEFT) :
            (distance.y >0 ? Direction.UP : Direction.DOWN);
        
        return swipeDirection;
            
    }

    /// <summary>
    /// Any direction without a case here, including NONE, yields Vector3.zero.
    /// </summary>
    private Vector3 GetDirectionVector(Direction touchDirection)
    {

        switch (touchDirection)
        {
        case Direction.LEFT:

            return Vector3.left;

        case Direction.RIGHT:

            return Vector3.right;

        case Direction.UP:

            return Vector3.up;

        case Direction.DOWN:

            return Vector3.down;

        default:

            return Vector3.zero;
            
        }
        
    }

    /// <summary>
    /// Converts a screen position into the world position.
    /// </summary>
    public Vector3 ConvertScreenToWorldPosition(Vector3 touchPosition)
    {
        
        // Convert this position
        Vector3 convertedPosition = Camera.main.ScreenToWorldPoint(touchPosition);
            
        // Normalize position
        convertedPosition = new Vector3(convertedPosition.x, convertedPosition.y, 0);
            
        // z is forced to 0 so that distances are measured in the board plane only.
        return convertedPosition;

    }
    
    /// <summary>
    /// Check if a screen position is inside the board.
    /// </summary>
    public bool IsScreenPositionInsideBoard(Vector3 screenPosition)
    {
        
        // Convert this position
        Vector3 convertedPosition = ConvertScreenToWorldPosition(screenPosition);

        // To be considered inside the board, the touch must be inside the range of the size of the board.
        if( convertedPosition.x < 14f && convertedPosition.x > -1f  && convertedPosition.y < 14f && convertedPosition.y > -1f )
        {

            // The world range -1 to 14 on both axes fixes the board bounds; larger boards would
            // need these limits changed.
            return true;

        }
        
        return false;


    }

    /// <summary>
    /// Retrieve a transform near a screen coordinates.
    /// </summary>
    public Transform GetTransformClosestToScreenPosition(Vector3 touchPosition)
    {
        
        // Convert this position
        Vector3 newPosition = ConvertScreenToWorldPosition(touchPosition);
        
        // Stays null when the holder has no touchable children.
        Transform foundTransform = null;
        
        // the distance of the closest transform found so far
        float shortestDistance = float.MaxValue;
        // Only the single closest touchable counts, and only if it lies within 0.7 world units;
        // otherwise null is returned.
        float MAXIMUM_RADIUS = 0.7f;
        //Find the transform which is closest to the touched position
        GameObject levelGameObjectsHolder = GameObject.Find("LevelGameObjectsHolder");
        // GameObject.Find returns null when no "LevelGameObjectsHolder" exists, and this line
        // would then throw.
        for (int i = 0; i < levelGameObjectsHolder.transform.childCount; i++)
        {

            Transform singleTransform = levelGameObjectsHolder.transform.GetChild(i);
            
            // only handle transforms which are touchable
            if(!singleTransform.tag.Equals("touchable"))
            {
                continue;
            }

            // Matching z means the distance is measured in 2D only, whatever depth each piece sits
            // at.
            newPosition.z = singleTransform.position.z;
            
            // find the distance
            float distance = (newPosition - singleTransform.position).magnitude;
            if(distance < shortestDistance)
            {

                foundTransform = singleTransform;
                shortestDistance = distance;

            }
        }

        // If the transform was nearby, return it. Otherwise return a null transform.
        return shortestDistance < MAXIMUM_RADIUS ? foundTransform : null;
        
    }
    
}
