using UnityEngine;

/// <summary>
/// Places the main camera over a square board whose cells sit at whole positions 0 to size - 1.
/// </summary>
public class CameraCalculation
{
    public CameraCalculation() {}

    /// <summary>
    /// Centres the camera on the board and sizes it so the board's width, with half a cell of
    /// margin on each side, fills the screen's width. With size 7 the camera looks at (3, 3), and on
    /// a 1080 x 1920 screen its orthographic size is 8 / 2 / 0.5625, about 7.1.
    /// </summary>
    public void CameraOrtAndPosition(int size)
    {
        Camera camera = Camera.main;

        // The cells span -0.5 to size - 0.5, so their centre is (size - 1) / 2 on both axes; z is
        // kept so the camera stays in front of the board.
        float centre = (size - 1) / 2f;
        camera.transform.position = new Vector3(centre, centre, camera.transform.position.z);

        // orthographicSize is half the visible height, and the visible width is that height times
        // the aspect, so the width size + 1 needs half of it divided by the aspect.
        camera.orthographicSize = (size + 1) / 2f / camera.aspect;
    }
}
