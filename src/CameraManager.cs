/*
 * Holds the 2D camera for other code. Instance creates the manager lazily, and Camera2D stays null
 * until Attach is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraManager 
{
    private static CameraManager m_Instance;

    public static CameraManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CameraManager();
            }

            return m_Instance;
        }
    }

    public Camera Camera2D => m_2d;

    private Camera m_2d;

    public CameraManager()
    {
        m_Instance = this;
    }

    public void Attach(Camera camera)
    {
        m_2d = camera;
    }
}
