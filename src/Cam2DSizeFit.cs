using UnityEngine;

// 미로 크기에 맞춘 카메라
public class Cam2DSizeFit : MonoBehaviour
{
    public void ChangeSetOrthSize(float _orthSize)
    {
        GetComponent<Camera>().orthographicSize = _orthSize;
    }
}
