using UnityEngine;

/// <summary>
/// Flies its object with gravity and spin, and removes it when its life is over.
/// </summary>
public class ObjectParticle : MonoBehaviour
{
    public float Life;
    public Vector3 AngleSpeed;
    public Vector3 Speed;
    public Vector3 Gravity;

    void Update()
    {
        Speed += Gravity * Time.deltaTime;
        transform.Translate(Speed * Time.deltaTime, Space.World);
        transform.Rotate(AngleSpeed * Time.deltaTime, Space.Self);
        Life -= Time.deltaTime;
        if (Life <= 0)
        {
            Destroy(gameObject);
        }
    }
}
