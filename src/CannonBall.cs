/*
 * Runs the lifetime of one fired ball. Awake registers for enemy-death messages, starts a delayed
 * sound when sound is enabled, and starts a two-second miss timer. For the Картечь type, Awake
 * also makes the rigidbody non-kinematic with gravity off. The first collision stops the
 * coroutines, removes the fire effect child, schedules destruction and turns gravity on for
 * Картечь. Unless an enemy-death message arrived first, a miss is reported once, either from the
 * timer or when the object is disabled.
 */
using UnityEngine;
using System.Collections;
using Obvobex.AGUI.Pool;
using Obvobex.AGUI.Message;

public class CannonBall : MonoBehaviour
{
    #region Type

    public enum Type
    {
        Обычный,
        Зажигательный,
        Бронебойный,
        Гарпун,
        Картечь,
        Фугас,
        МегаЯдроБлеать
    }

    public Type type = Type.Зажигательный;
    #endregion

    public GameObject sourcePrefab;
    public float lifeTimeAfterFirstHit = 1;
    public float timeBeforeSoundPlay = 0.25f;

    bool onKillEnemy;
    bool onMissing;

    Rigidbody _rigidbody;

    private void Awake()
    {
        Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.enemies_onDeath), OnKillEnemy);
        Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.enemies_onDeathAll), OnKillEnemy);

        // Playback is driven by SoundPlay after timeBeforeSoundPlay seconds instead of on awake,
        // and is skipped entirely when the sound setting is off.
        if (audio != null)
            audio.playOnAwake = false;

        if (!UIMessages.AudioSetting.sound)
        {
            if (audio)
                audio.Stop();
        }
        else
        {
            StartCoroutine("SoundPlay");
        }

        StartCoroutine("WaitMissing");

        if (type == CannonBall.Type.Картечь)
        {
            // The rigidbody is cached only for Картечь, so the gravity switch in OnCollisionEnter
            // applies only to that type.
            _rigidbody = rigidbody;
            if (_rigidbody)
            {
                _rigidbody.isKinematic = false;
                _rigidbody.useGravity = false;
            }
        }
    }

    void OnEnable()
    {
    }

    IEnumerator WaitMissing()
    {
        yield return new WaitForSeconds(2f);
        OnMissing();
    }

    void OnKillEnemy()
    {
        // Stopping coroutines cancels WaitMissing, so a kill within the two seconds suppresses the
        // timed miss, and the flag makes OnDisable skip it too.
        StopAllCoroutines();
        onKillEnemy = true;
    }

    void OnMissing()
    {
        // WaitMissing and OnDisable can both reach this method, and the flag limits
        // Shoot_OnMissing to one call per ball.
        if (!onMissing)
        {
            Manager.MessageCall(this, MessageNamesExtender.ConvertToString(Name.Shoot_OnMissing));
            onMissing = true;
        }
    }

    IEnumerator SoundPlay()
    {
        yield return new WaitForSeconds(timeBeforeSoundPlay);
        if (audio)
            audio.Play();
    }

    void OnCollisionEnter()
    {
        // This cancels the pending sound and the miss timer, so after a hit a miss can only be
        // reported from OnDisable, and only if no kill was received.
        StopAllCoroutines();
        Transform fireFx = transform.FindChild("Cannon_Ball_1_fire");
        if (fireFx)
            Destroy(fireFx.gameObject);

        #region from coroutine
        // The delayed destroy lets the ball keep moving for lifeTimeAfterFirstHit seconds, and
        // every later collision schedules another destroy with the same delay.
        Destroy(gameObject, lifeTimeAfterFirstHit);
        #endregion

        if (type == CannonBall.Type.Картечь && _rigidbody)
            _rigidbody.useGravity = true;
    }

    #region from coroutine
    IEnumerator BackToPool()
    {
        yield return new WaitForSeconds(lifeTimeAfterFirstHit);

        ObvobexObjectsPool.ReturnInPool(sourcePrefab, gameObject);
    }
    #endregion

    void OnDisable()
    {
        StopAllCoroutines();
        // A ball disabled without a kill counts as a miss. If the timer already reported one, the
        // onMissing flag stops a second report.
        if (!onKillEnemy)
            OnMissing();

        Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.enemies_onDeathAll), OnKillEnemy);
        Manager.MessageUnRegister(this, MessageNamesExtender.ConvertToString(Name.enemies_onDeath), OnKillEnemy);
    }
}
