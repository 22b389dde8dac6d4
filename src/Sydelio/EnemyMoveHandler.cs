/*
 * Starts endless idle tweens on a wave's enemies according to wave.IdleType, using DOTween.
 * OnAwake measures the main orthographic camera's view and subscribes Stop to the stop-game event,
 * and OnDestroy unsubscribes it. SetMoveEnd reads each enemy's current position while building its
 * tweens, so offsets are measured from wherever the enemies stand at call time. Stop kills only
 * the sequences collected in the sequences list; the plain looping tweens are not tracked there.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio
{
    public class EnemyMoveHandler : MonoServiceDestroyOnLoad<EnemyMoveHandler>
    {
        private Vector2 sceneSize;
        private Vector2 smallSceneSize;
        private readonly List<Sequence> sequences = new List<Sequence>();
        public override void OnAwake()
        {
            // orthographicSize is half the view height, and multiplying it by aspect gives half
            // the width, so sceneSize holds half extents; the clamps treat the view as centred on
            // the world origin.
            sceneSize = new Vector2()
            {
                x = Camera.main.orthographicSize * Camera.main.aspect,
                y = Camera.main.orthographicSize,

            };
            // The clamp in Random uses the shrunk copy, which keeps a 0.1 margin.
            smallSceneSize = sceneSize;
            smallSceneSize.x -= 0.1f;
            smallSceneSize.y -= 0.1f;

            EventDispatcher.AddListener<GameEvent.OnStopGame>(Stop);
        }

        private void OnDestroy()
        {
            EventDispatcher.RemoveListener<GameEvent.OnStopGame>(Stop);
        }
        public void Stop()
        {
            // Only Around, MoveX and MoveXY add sequences here; tweens from the other idle types
            // are not killed by this method.
            foreach (var sequence in sequences)
            {
                sequence.Kill();
            }
            sequences.Clear();
        }
        public void SetMoveEnd(List<Transform> InGameEnemies, WaveData wave)
        {
            // Every loop count is -1, so each tween repeats until it is killed; SetRelative treats
            // the 0.5 values as offsets from the current position.
            var len = InGameEnemies.Count;
            var timeMove = wave.TimeMove;
            var easeT = DG.Tweening.Ease.Linear;
            switch (wave.IdleType)
            {
                case IdleType.StayAndJump:
                    for (int i = 0; i < len; i++)
                    {
                        InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).
                             SetEase(easeT).SetLoops(-1, LoopType.Yoyo).SetRelative();
                    }
                    break;
                case IdleType.TwoPartX:
                    for (int i = 0; i < len; i++)
                    {
                        // Enemies right of x 0 drift further right, and all others, including
                        // those at exactly 0, drift left, so the two halves spread apart and close
                        // again.
                        if (InGameEnemies[i].transform.position.x > 0)
                        {
                            InGameEnemies[i].transform.DOMoveX(0.5f, timeMove).
                       SetEase(easeT).SetLoops(-1, LoopType.Yoyo).SetRelative();
                        }
                        else
                        {
                            InGameEnemies[i].transform.DOMoveX(-0.5f, timeMove).
                            SetEase(easeT).SetLoops(-1, LoopType.Yoyo).SetRelative();
                        }
                    }
                    break;
                case IdleType.TwoPartY:
                    for (int i = 0; i < len; i++)
                    {
                        // Splits on this handler's own y rather than 0: enemies above it move up
                        // 0.5, and the rest move down.
                        if (InGameEnemies[i].transform.position.y > transform.position.y)
                        {
                            InGameEnemies[i].transform.DOMoveY(0.5f, timeMove).
                     SetEase(easeT).SetLoops(-1, LoopType.Yoyo).SetRelative();
                        }
                        else
                        {
                            InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).
                    SetEase(easeT).SetLoops(-1, LoopType.Yoyo).SetRelative();
                        }
                    }
                    break;
                case IdleType.WaveJump:
                    for (int i = 0; i < len; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            // The delay of i*0.2 seconds staggers the starts, so enemy 5 begins 1
                            // second after enemy 0; null entries are skipped but still use up
                            // their index.
                            InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).SetRelative().
                            SetLoops(-1, LoopType.Yoyo).SetEase(easeT).SetDelay(i * 0.2f);
                        }
                    }
                    break;
                case IdleType.Random:
                    Vector3 target;
                    for (int i = 0; i < len; i++)
                    {
                        target = InGameEnemies[i].transform.position;
                        // Each axis gets an offset in [-1, 1] before clamping; for example, with
                        // smallSceneSize.x at 2.7, x 2.5 plus 0.8 gives 3.3, which is clamped to
                        // 2.7. The duration is also random, between timeMove and twice that.
                        target.x += UnityEngine.Random.Range(-1f, 1f);
                        target.y += UnityEngine.Random.Range(-1f, 1f);
                        target.x = Mathf.Clamp(target.x, -smallSceneSize.x, smallSceneSize.x);
                        target.y = Mathf.Clamp(target.y, -smallSceneSize.y, smallSceneSize.y);
                        InGameEnemies[i].transform.DOMove(target, UnityEngine.Random.Range(timeMove, timeMove * 2)).SetEase(easeT).SetLoops(-1, LoopType.Yoyo);
                    }
                    break;
                case IdleType.Switch:
                    var moveSwitch = new Vector3[len];
                    for (int i = 0; i < len; i++)
                    {
                        moveSwitch[i] = InGameEnemies[i].transform.position;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        // Enemy i heads to the spot of enemy len-1-i: with four enemies, 0 and 3
                        // swap and 1 and 2 swap, while with an odd count the middle one targets
                        // its own spot and stays still.
                        InGameEnemies[i].transform.DOMove(moveSwitch[len - 1 - i], UnityEngine.Random.Range(timeMove, timeMove * 2)).SetEase(easeT).SetLoops(-1, LoopType.Yoyo);
                    }
                    break;
                case IdleType.RandomSwitch:
                    var moveRandomSwitch = new Vector3[len];
                    for (int i = 0; i < len; i++)
                    {
                        moveRandomSwitch[i] = InGameEnemies[i].transform.position;
                    }
                    // Shuffling makes the targets a random permutation of the starting spots, so
                    // an enemy may draw its own spot and stay still.
                    GameHelper.Shuffle(moveRandomSwitch);
                    for (int i = 0; i < len; i++)
                    {
                        InGameEnemies[i].transform.DOMove(moveRandomSwitch[len - 1 - i], UnityEngine.Random.Range(timeMove, timeMove * 2)).SetEase(easeT).SetLoops(-1, LoopType.Yoyo);
                    }
                    break;
                case IdleType.Around:
                    for (int i = 0; i < InGameEnemies.Count; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            var seq = DOTween.Sequence();
                            // The four steps trace a rectangle: x is mirrored about this handler's
                            // x, y is mirrored about 2.26, and then x and y return. For example,
                            // from (1, 1) with the handler at the origin, the enemy visits (-1,
                            // 1), (-1, 3.52), (1, 3.52) and (1, 1). The first step is given a
                            // delay of |x| seconds.
                            seq.Append(InGameEnemies[i].transform.DOMoveX(-InGameEnemies[i].transform.position.x + 2 * transform.position.x, timeMove).SetDelay(Mathf.Abs(InGameEnemies[i].transform.position.x)));
                            seq.Append(InGameEnemies[i].transform.DOMoveY(-InGameEnemies[i].transform.position.y + 4.52f, timeMove));
                            seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x, timeMove));
                            seq.Append(InGameEnemies[i].transform.DOMoveY(InGameEnemies[i].transform.position.y, timeMove));
                            // Yoyo plays the rectangle forward and then backward, so the path
                            // reverses each cycle.
                            seq.SetLoops(-1, LoopType.Yoyo);
                            // The sequence is kept on the enemy's MySequence and in sequences,
                            // which Stop clears.
                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                            sequences.Add(seq);
                        }
                    }

                    break;
                case IdleType.MoveX:
                    var moveX = 0.5f;
                    for (int i = 0; i < InGameEnemies.Count; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            var seq = DOTween.Sequence();
                            // SetEase here applies to the sequence returned by Append, not to the
                            // nested tween. From x 2, the steps go to 2.5, then to 1.5 over twice
                            // the time, then to 1.95.
                            seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x + moveX, timeMove)).SetEase(easeT);
                            seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x - moveX, timeMove * 2)).SetEase(easeT);
                            seq.Append(InGameEnemies[i].transform.DOMoveX(InGameEnemies[i].transform.position.x - 0.05f, timeMove)).SetEase(easeT);
                            seq.SetLoops(-1, LoopType.Restart);
                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                            sequences.Add(seq);
                        }
                    }

                    break;
                case IdleType.MoveXY:
                    var upOffset = new Vector3(1, 1, 0);
                    var downOffset = new Vector3(-1, -1, 0);
                    for (int i = 0; i < InGameEnemies.Count; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            var seq = DOTween.Sequence();
                            // Moves one unit diagonally up-right, back to the start, one unit
                            // down-left and back again, taking timeMove for each leg before
                            // restarting.
                            seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position + upOffset, timeMove)).SetEase(easeT);
                            seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position, timeMove)).SetEase(easeT);
                            seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position + downOffset, timeMove)).SetEase(easeT);
                            seq.Append(InGameEnemies[i].transform.DOMove(InGameEnemies[i].transform.position, timeMove)).SetEase(easeT);
                            seq.SetLoops(-1, LoopType.Restart);
                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = seq;
                            sequences.Add(seq);
                        }
                    }

                    break;
                default:
                    break;
            }
        }
    }
}
