/*
 * Slides TransformToMove's local position at a constant per-second velocity after a start delay.
 * It raises MoveStarted once, then MoveEnded on every frame the position lies past Target, and the
 * motion itself keeps going. With moveOnlyWithMiner set, both the delay clock and the motion pause
 * while the miner is stopped. The trail subclass drops pooled objects every 1.5 units along the
 * path and pulses a sprite's scale.
 */
using UnityEngine;

public class ObjectMover : FunBehaviour
{
    public Transform TransformToMove;
    public Vector3 Target;
    float _timeSinceInstantiation;
    public bool IsMoving;
    public float StartMoveAfterSeconds = 1;
    public event System.Action MoveStarted;
    public event System.Action MoveEnded;
	public bool moveOnlyWithMiner = true;
    
    public Vector3 speed = new Vector3(0, 1, 0);

    public override void InitialiseObject()
    {
        base.InitialiseObject();

        _timeSinceInstantiation = 0;
        IsMoving = false;
    }

    protected virtual void Update()
    {
		if (moveOnlyWithMiner) { 
			// Returning here freezes the delay timer too, so the delay counts only time spent with
			// the miner moving.
			if (FunSingleton<Miner>.Instance.CurrentDestinationSpeed <= 0 || !FunSingleton<Miner>.Instance.IsMinerMoving)
			{
				return;
			}
		}
        _timeSinceInstantiation += Time.deltaTime;

        bool moveEnded = false;
        if (_timeSinceInstantiation > StartMoveAfterSeconds)
        {
            if (!IsMoving)
            {
                IsMoving = true;
                if (MoveStarted != null) MoveStarted();
            }
            Vector3 lp = TransformToMove.localPosition;

            lp += speed * Time.deltaTime;

            TransformToMove.localPosition = lp;

            // Only x and y are tested, and a zero speed component never ends the move; e.g. speed
            // (0,1,0) with Target.y 5 ends once lp.y exceeds 5.
            moveEnded = ((speed.x < 0 && lp.x < Target.x) ||
                         (speed.x > 0 && lp.x > Target.x) ||
                         (speed.y < 0 && lp.y < Target.y) ||
                         (speed.y > 0 && lp.y > Target.y));
        }

        if (MoveEnded != null && moveEnded)
        {
            MoveEnded();

        }

    }

}

public class ObjectMoverWithTrail : ObjectMover
{

    Vector3 lastLocalPos;
    public Vector2 toScale = new Vector2(1.2f, 0.7f);
    public Vector2 fromScale = new Vector2(1, 1);
    public PoolableObject generate;
    public DynamicSpriteWithScale imageToScale;
    float time;

    protected override void Update()
    {
        if (!IsMoving) {
            lastLocalPos = TransformToMove.localPosition;
        }
        base.Update();
        if (IsMoving) {
            var dif = TransformToMove.localPosition - lastLocalPos;
            float dist = Mathf.Abs(dif.magnitude);
            // One object is spawned per 1.5 units walked: a jump of 4 spawns at 1.5 and 3, and the
            // remaining 1 carries over because lastLocalPos stays at the last spawn.
            if (dist > 1.5f) {
                dif = dif * 1.5f / dist;
                for (; dist > 1.5f; dist -= 1.5f) {
                    Vector3 pos = (lastLocalPos + dif);
                    pos.z += 0.5f;
                    generate.InstantiateAsChildAtLocal(pos, Quaternion.identity, transform.parent);
                    
                    lastLocalPos = pos;
                }
                lastLocalPos.z = TransformToMove.localPosition.z;
            }
        }

        if (imageToScale != null)
        {
            // Triangle wave: time rises 1.5 per second and wraps from above 1 to near -1, so abs
            // sweeps 0 to 1 and back in about 1.33 s.
            time += Time.deltaTime * 1.5f;
            while (time > 1)
            {
                time -= 2;
            }
            float abs = time > 0 ? time : -time;
            Vector2 mixed = Vector2.Lerp(fromScale, toScale, abs);
            imageToScale.scale = mixed;
        }
    }
}
