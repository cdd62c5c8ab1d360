/*
 * Pulls the player ship toward this object once it comes within distance. The first time that
 * happens, the object locks and reports ship death, unless an empty-balls or all-enemies-dead
 * message has already arrived. From then on, each frame draws the ship toward the center
 * horizontally while keeping its height.
 */
using Obvobex.AGUI.Message;
using Pirates.Level;
using UnityEngine;
using Manager = Obvobex.AGUI.Message.Manager;


public class WhirlPool : MonoBehaviour
{
    public float speeToProtract = 1;
    public float distance = 5;

    private Transform ship;

    /// <summary>
    /// Once set, this stays set, so the death message is sent only once and the pull never stops.
    /// </summary>
    private bool isLock;
    private bool isGameFinished = false;

    private void Awake()
    {
        ship = GameObject.FindGameObjectWithTag("Player _ship").transform;
        Manager.MessageRegister(this, Name.OnEmptyBalls.ConvertToString(), () => { isGameFinished = true; });
        Manager.MessageRegister(this, Name.enemies_onDeathAll.ConvertToString(), () => { isGameFinished = true; });
    }

    private void Update()
    {
        if (!isLock)
        {
            CheckToProtractShip();
        }
        else
        {
            ProtractShip();
        }
    }

    private void CheckToProtractShip()
    {
        if (Vector3.Distance(ship.position, transform.position) > distance)
        {
            return;
        }
        isLock = true;
        if (!isGameFinished)
        {
            Manager.MessageCall(this, Name.Ship_IsDeath.ConvertToString());
        }        
    }

    private void ProtractShip()
    {
        float y = ship.position.y;
        // Moves a fraction deltaTime × speeToProtract of the remaining gap each frame; at 60 fps
        // and speed 1, that is about 1/60 of the gap.
        ship.position = Vector3.Lerp(ship.position, transform.position, Time.deltaTime * speeToProtract);
        ship.position = new Vector3(ship.position.x, y, ship.position.z);
    }
}
