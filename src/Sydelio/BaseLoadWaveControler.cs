/*
 * Drives the spawning and combat timing of one wave at a time. LoadWave is a coroutine that
 * branches on the wave type. Enemy waves start one LoadPath coroutine per path and wait on a
 * shared counter until each path reports done, then may start the fire and move-attack loops. Rock
 * and gift box waves run timed spawners, and boss waves spawn and animate a single boss. Spawned
 * objects are tracked in inGameEnemies and dropped by their die or disappear listeners. Spawner
 * coroutines live in waveCoroutines, while the fire and move-attack loops have their own fields,
 * so different methods stop them.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sydelio
{
    /// <summary>
    /// Base for wave controllers; T is the concrete type handed to Common.Singleton.
    /// </summary>
    public class BaseLoadWaveControler<T> : Common.Singleton<T> where T : UnityEngine.Component
    {
        #region const
        /// <summary>
        /// Floor for the gap between fire rounds and for the pause between single shots in
        /// EnemiesFireBullet.
        /// </summary>
        const float MinTimeFireRate = 0.15f;
        /// <summary>
        /// Floor for the interval between attack turns in EnemiesMoveAttack.
        /// </summary>
        const float MinTimeEnemyAttack = 0.15f;
        #endregion

        /// <summary>
        /// Transforms of live enemies, rocks, gift boxes and bosses; the fire and move-attack loops
        /// pick from it, and KillAllEnemies empties it.
        /// </summary>
        protected List<Transform> inGameEnemies = new List<Transform>();

        /// <summary>
        /// One entry per cell of the enemy wave, indexed by kill order; -1 means no drop, any other
        /// value is an ItemType cast to int. Built by CalculateItemDrop.
        /// </summary>
        int[] dropItems;
        /// <summary>
        /// Paths whose LoadPath has finished; LoadWave waits until it reaches the path count, and
        /// setting it to int.MaxValue releases that wait.
        /// </summary>
        int countPathDone = 0;
        /// <summary>
        /// Enemies of the current enemy wave that have died so far; used as the index into
        /// dropItems.
        /// </summary>
        int curEnemiesDie = 0;
        /// <summary>
        /// Spawner coroutines of the current wave, stopped together by StopCoroutines.
        /// </summary>
        private readonly List<Coroutine> waveCoroutines = new List<Coroutine>();

        protected int waveIndex = 0;

        Coroutine enemiesFireBulletCoroutine = null;
        Coroutine increaseNumberEnemyAttack = null;
        Coroutine enemiesMoveAttackCoroutineWave = null;
        /// <summary>
        /// Running EnemyTurnAttack coroutines, one added per attack turn; cleared by
        /// StopWaveCorountine.
        /// </summary>
        List<Coroutine> enemiesMoveAttackCoroutine = null;
        public override void OnAwake()
        {
            Debug.Log(Application.persistentDataPath);
            // Created here so StopWaveCorountine and EnemiesMoveAttack can iterate or add to it.
            enemiesMoveAttackCoroutine = new List<Coroutine>();
            // Removed again in OnDestroy; on a stop event only the spawner coroutines are halted.
            Common.EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        }

        protected override void OnDestroy()
        {
            Common.EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
        }

        void OnStopGame()
        {
            StopCoroutines();
        }

        /// <summary>
        /// Halts the fire loop, the move-attack loop and every turn it started; spawner coroutines
        /// in waveCoroutines are left to StopCoroutines.
        /// </summary>
        protected void StopWaveCorountine()
        {
            if (enemiesFireBulletCoroutine != null)
            {
                StopCoroutine(enemiesFireBulletCoroutine);
            }

            if (enemiesMoveAttackCoroutineWave != null)
            {
                StopCoroutine(enemiesMoveAttackCoroutineWave);
            }

            if (enemiesMoveAttackCoroutine != null)
            {
                for (int i = 0; i < enemiesMoveAttackCoroutine.Count; i++)
                {
                    StopCoroutine(enemiesMoveAttackCoroutine[i]);
                }
                enemiesMoveAttackCoroutine.Clear();
            }
        }

        /// <summary>
        /// load CurWave line query and setup item can drop
        /// </summary>
        protected IEnumerator LoadWave(float hpScale, WaveData wave)
        {
            // Tracking is reset for every wave type before anything spawns.
            inGameEnemies.Clear();
            if (wave.WaveType == WaveType.Enemy)
            {
                curEnemiesDie = 0;

                // Counts every cell of every path, including cells LoadPath skips as empty, so
                // dropItems gets one slot per cell.
                int totalEnemiesOfWave = wave.Paths.Sum(s => s.Cells.Count);
                CalculateItemDrop(totalEnemiesOfWave, wave);

                countPathDone = 0;

                // Stops the previous wave's spawners before the new paths start, so they cannot
                // keep adding to inGameEnemies.
                StopCoroutines();
                foreach (var path in wave.Paths)
                {
                    // Paths run concurrently; each callback bumps countPathDone once all enemies
                    // of that path have finished moving.
                    var coroutine = StartCoroutine(LoadPath(hpScale, path, wave, () => { countPathDone++; }));
                    waveCoroutines.Add(coroutine);
                }

                // Polls once per frame; KillAllEnemies and the replay methods set countPathDone to
                // int.MaxValue to end this wait after stopping the path coroutines.
                while (countPathDone < wave.Paths.Count)
                {
                    yield return null;
                }

                // For team waves, SetMoveEnd and the dive attacks start only after every path has
                // reported its moves finished.
                if (wave.IsTeam)
                {
                    EnemyMoveHandler.Instance.SetMoveEnd(inGameEnemies, wave);
                    if (wave.NumEnemyAttack > 0)
                    {
                        enemiesMoveAttackCoroutineWave = StartCoroutine(EnemiesMoveAttack(wave));
                    }
                }

                // A FireRate of zero or less means the wave never shoots.
                if (wave.FireRate > 0f)
                {
                    enemiesFireBulletCoroutine = StartCoroutine(EnemiesFireBullet(wave));
                }
            }

            else if (wave.WaveType == WaveType.Rock)
            {
                StopCoroutines();

                // The three rock sizes spawn in parallel, each spreading its own count over
                // Rock.Duration.
                waveCoroutines.Add(StartCoroutine(SpawnRocks(hpScale, EnemyPool.RockType.Small, wave.Rock.NumSmall, wave.Rock)));
                waveCoroutines.Add(StartCoroutine(SpawnRocks(hpScale, EnemyPool.RockType.Normal, wave.Rock.NumNormal, wave.Rock)));
                waveCoroutines.Add(StartCoroutine(SpawnRocks(hpScale, EnemyPool.RockType.Big, wave.Rock.NumBig, wave.Rock)));

                // LoadWave ends after Rock.Duration, about when each spawner has released its last
                // rock.
                yield return Yielders.Get(wave.Rock.Duration);
            }

            else if (wave.WaveType == WaveType.GiftBox)
            {
                StopCoroutines();

                waveCoroutines.Add(StartCoroutine(SpawnGiftBox(wave.GiftBox, wave)));

                yield return Yielders.Get(wave.GiftBox.Duration);
            }

            else if (wave.WaveType == WaveType.Boss)
            {
                // One-second pause before the boss appears.
                yield return Yielders.Get(1f);

                // BossIndex is one-based in wave data, hence the -1 for the loader id; the same
                // zero-based value goes to the KillBoss achievement.
                var boss = Common.Singleton<EnemyPool>.Instance.Pool.Spawn(Common.Service<BossResouceLoader>.Instance.GetById(wave.Boss.BossIndex - 1)).transform;
                AssignVariableBoss(boss.GetComponent<Boss>());
                boss.position = new Vector3(0f, 3.43f);
                List<Transform> viewParts = new List<Transform>();
                // Collects direct children whose name contains "ViewObj"; these are the visible
                // parts animated into place.
                for (int i = 0; i < boss.childCount; i++)
                {
                    if (boss.GetChild(i).transform.name.Contains("ViewObj"))
                    {
                        viewParts.Add(boss.GetChild(i));
                    }
                }
                bool isComplete = false;
                for (int i = 0; i < viewParts.Count; i++)
                {
                    var pos = viewParts[i].localPosition;
                    // Each part starts 4 units above its rest position and slides back; with
                    // SetSpeedBased the 2f is a speed, so the 4-unit drop takes about 2 seconds.
                    viewParts[i].localPosition = pos + Vector3.up * 4f;
                    viewParts[i].DOLocalMoveY(pos.y, 2f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // Every part's tween reaches this callback, but the flag lets SetBoss and
                        // SetMoveEnd run only for the first to finish.
                        if (!isComplete)
                        {
                            SetBoss(boss, wave);
                            EnemyMoveHandler.Instance.SetMoveEnd(inGameEnemies, wave);
                            isComplete = true;
                        }
                    });
                }
                // On death the boss leaves tracking and counts toward the KillBoss achievement for
                // this boss id and the KillBoss mission.
                boss.GetComponent<EnemyBase>().AddOnDieListener(() =>
                {
                    inGameEnemies.Remove(boss);

                    QuestController.Instance.AddAchievementProgress(QuestType.KillBoss, wave.Boss.BossIndex - 1);
                    QuestController.Instance.AddMissionProgress(QuestType.KillBoss);
                });

                inGameEnemies.Add(boss);
                // The HP bar starts from the boss HP as it stands after spawning and data
                // assignment.
                UIManager.Instance.GamePage.BossHpBar.InitHpBar(boss.GetComponent<EnemyBase>().CurHp);
            }
        }

        BossInfoData _bossInfoData;

        /// <summary>
        /// Gives the spawned boss its tuning data by matching its concrete class to a field of
        /// BossInfoData, fetched once and cached in _bossInfoData; a Boss subclass not listed gets
        /// no data here.
        /// </summary>
        void AssignVariableBoss(Boss boss)
        {
            if (_bossInfoData == null)
            {
                _bossInfoData = GameData.Instance.BossInfoData;
            }
            if (boss is Boss1)
            {
                boss.AssignBossData(_bossInfoData.Boss1Data);
            }
            else if (boss is Boss2)
            {
                boss.AssignBossData(_bossInfoData.Boss2Data);
            }
            else if (boss is Boss3)
            {
                boss.AssignBossData(_bossInfoData.Boss3Data);
            }
            else if (boss is Boss4)
            {
                boss.AssignBossData(_bossInfoData.Boss4Data);
            }
            else if (boss is Boss5)
            {
                boss.AssignBossData(_bossInfoData.Boss5Data);
            }
            else if (boss is Boss6)
            {
                boss.AssignBossData(_bossInfoData.Boss6Data);
            }
            else if (boss is Boss7)
            {
                boss.AssignBossData(_bossInfoData.Boss7Data);
            }
            else if (boss is Boss8)
            {
                boss.AssignBossData(_bossInfoData.Boss8Data);
            }
            else if (boss is Boss9)
            {
                boss.AssignBossData(_bossInfoData.Boss9Data);
            }
            else if(boss is Boss10)
            {
                boss.AssignBossData(_bossInfoData.Boss10Data);
            }
            else if(boss is Boss11)
            {
                boss.AssignBossData(_bossInfoData.Boss11Data);
            }
            else if (boss is Boss13)
            {
                boss.AssignBossData(_bossInfoData.Boss13Data);
            }
        }

        /// <summary>
        /// Overridable hook run once the boss entry animation ends; starts the boss attack and
        /// stores its wave.
        /// </summary>
        protected virtual void SetBoss(Transform boss, WaveData wave)
        {
            boss.GetComponent<Boss>().StartAttack();
            boss.GetComponent<Boss>().BossWave = wave;
        }
        
        /// <summary>
        /// Spawns one enemy per non-empty cell of a path, one per frame, sets each moving along the
        /// path, and calls pathDone once every spawned enemy has reported its move finished.
        /// </summary>
        IEnumerator LoadPath(float hpScale, PathInfor path, WaveData wave, Action pathDone)
        {
            int numEnemiesOfWave = path.Cells.Count;
            int countEnemiesOfWaveMoveFinished = 0;

            // DelayTime staggers this path's start against the wave's other paths.
            yield return Yielders.Get(path.DelayTime);
            int count = 0;
            Vector3 offset = new Vector3(path.Offset.x, path.Offset.y, 0);
            foreach (var pathCell in path.Cells)
            {
                // The cell's Row and Coll pick the enemy from the wave's grid.
                EnemyWaveData eData = wave.Enemies[pathCell.Row].Rows[pathCell.Coll];

                // An empty cell spawns nothing, so it is not waited for either.
                if (eData.EnemyId == -1)
                {
                    numEnemiesOfWave--;
                    continue;
                }

                Transform eTrans;
                // Campaign takes the enemy prefab from EnemiesPreloader, other modes from
                // EnemyResouceLoader.
                if (Common.Service<GamePlayState>.Instance.ModePlay == ModePlay.Campaign)
                {
                    eTrans = Common.Singleton<EnemyPool>.Instance.Pool.Spawn(Common.Service<EnemiesPreloader>.Instance.GetEnemyById(eData.EnemyId)).transform;
                }
                else
                {
                    eTrans = Common.Singleton<EnemyPool>.Instance.Pool.Spawn(Common.Service<EnemyResouceLoader>.Instance.GetById(eData.EnemyId)).transform;
                }

                eTrans.GetComponent<Enemy>().NoDam = wave.NoDam;

                // Copies the shared path positions, mirrored when FlipX, so adding the offset
                // leaves PathManager's data unchanged.
                var movePath = new List<Vector3>(path.FlipX ? Common.Singleton<PathManager>.Instance.Paths[path.Index].FlipXPositions : Common.Singleton<PathManager>.Instance.Paths[path.Index].Positions);
                for (int i = 0; i < movePath.Count; i++)
                {
                    movePath[i] += offset;
                }

                if (wave.IsTeam)
                {
                    // Team enemies end on the formation position of their cell; the extra point is
                    // removed right after the call.
                    movePath.Add(GameConfig.Instance.GetRowCollPosition(pathCell));
                    // Start delay is Distance * count, and count covers spawned enemies only: with
                    // Distance 0.5 the third spawned enemy waits 1.0.
                    eTrans.GetComponent<EnemyMove>().MoveAppear(movePath, path.MoveSpeed, pathCell, path.Distance * count, () =>
                    {
                        countEnemiesOfWaveMoveFinished++;
                    });
                    movePath.RemoveAt(movePath.Count - 1);
                }
                else if (wave.DestroyOnFinish)
                {
                    // Non-team waves either remove the enemy at the path end or loop it along the
                    // path; both report completion through the same counter.
                    eTrans.GetComponent<EnemyMove>().MoveAndDestroyOnFinish(movePath, path.MoveSpeed, pathCell, path.Distance * count, () =>
                    {
                        countEnemiesOfWaveMoveFinished++;
                    });
                }
                else
                {
                    eTrans.GetComponent<EnemyMove>().MoveLoop(movePath, path.MoveSpeed, pathCell, path.Distance * count, () =>
                    {
                        countEnemiesOfWaveMoveFinished++;
                    });
                }

                EnemyBase enemyBase = eTrans.GetComponent<EnemyBase>();

                // HP comes from the enemy's data entry, scaled by hpScale.
                enemyBase.InitHp(GameData.Instance.EnemiesData.Datas[eData.EnemyId], hpScale);

                count++;

                inGameEnemies.Add(enemyBase.transform);

                // Removal keeps the fire and attack loops from picking dead enemies; curEnemiesDie
                // advances the drop index.
                enemyBase.AddOnDieListener(() =>
                {
                    inGameEnemies.Remove(enemyBase.transform);

                    curEnemiesDie++;
                });

                enemyBase.AddOnKilledListener(() =>
                {
                    // The drop is read by how many enemies have died so far, so drop slots follow
                    // kill order, not which enemy was killed.
                    int dropItem = dropItems[curEnemiesDie];
                    if (dropItem != -1)
                    {
                        // Endless mode never drops items; score is added in every mode.
                        if (Common.Service<GamePlayState>.Instance.ModePlay != ModePlay.Endless)
                            OnDropItem(dropItem, enemyBase);
                    }

                    Common.Service<GamePlayState>.Instance.AddInGameScore(GameData.Instance.EnemiesData.Datas[enemyBase.Index].Score);
                });

                // One spawn per frame.
                yield return Yielders.EndOfFrame;
            }

            // Waits until every enemy spawned on this path has finished its move.
            yield return new WaitUntil(() => countEnemiesOfWaveMoveFinished == numEnemiesOfWave);

            pathDone();
        }


        /// <summary>
        /// Overridable; spawns a pooled item at the enemy's ViewObj position and sets its type.
        /// </summary>
        protected virtual void OnDropItem(int dropItemId, EnemyBase enemyBase)
        {
            ItemBase item = Common.Singleton<ItemPool>.Instance.SpawnItem();
            item.transform.position = enemyBase.ViewObj.transform.position;
            item.SetItem(dropItemId);
        }


        /// <summary>
        /// Endless firing loop for one wave: every timeDelay seconds it gathers tracked enemies
        /// whose CanAttack is true and fires up to numberEnemyAttack random picks, 0.15 s apart,
        /// where the same enemy can be picked twice.
        /// </summary>
        public IEnumerator EnemiesFireBullet(WaveData wave)
        {
            float timer = 0f;
            int numberEnemyAttack = 1;
            int countTime = 0;
            int numberTime = wave.CombatDiff.TimeIncreaseNumberFire;
            float timeDelay = wave.FireRate;
            var w = Yielders.Get(timeDelay);
            var waitEachFire = Yielders.Get(MinTimeFireRate);
            while (true)
            {
                yield return w;
                timer += timeDelay;
                var attackers = inGameEnemies.FindAll(e => { return e.GetComponent<Enemy>().CanAttack; }).ToList();

                for (int i = 0; i < attackers.Count && i < numberEnemyAttack; i++)
                {
                    int index = UnityEngine.Random.Range(0, attackers.Count);

                    // Skips a pick that was deactivated during this round's waits.
                    if (attackers[index].gameObject.activeInHierarchy)
                        attackers[index].GetComponent<EnemyAttack>().Attack();

                    yield return waitEachFire;
                }


                // Example: FireRate 2, TimeFireRate 6 and FireRateDecrease 0.5; after three rounds
                // timer reaches 6 and the delay drops to 1.5, then 1.0, and so on, never below
                // 0.15.
                if (timer >= wave.CombatDiff.TimeFireRate)
                {
                    timeDelay = timeDelay - wave.CombatDiff.FireRateDecrease >= MinTimeFireRate ? timeDelay - wave.CombatDiff.FireRateDecrease : MinTimeFireRate;
                    w = Yielders.Get(timeDelay);
                    timer = 0f;
                    countTime++;
                    // With IsIncreaseNumberFire, one more shooter per round is added after every
                    // TimeIncreaseNumberFire delay reductions.
                    if (wave.CombatDiff.IsIncreaseNumberFire && countTime >= numberTime)
                    {
                        numberEnemyAttack += 1;
                        countTime = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Every LoopTimeAttack seconds starts a new EnemyTurnAttack, so turns can overlap; each is
        /// kept for StopWaveCorountine.
        /// </summary>
        public IEnumerator EnemiesMoveAttack(WaveData wave)
        {
            float timeDelay = wave.LoopTimeAttack;
            float timer = 0f;
            var w = Yielders.Get(timeDelay);
            while (true)
            {
                yield return w;
                timer += timeDelay;
                if (enemiesMoveAttackCoroutine == null)
                {
                    enemiesMoveAttackCoroutine = new List<Coroutine>();
                }
                enemiesMoveAttackCoroutine.Add(StartCoroutine(EnemyTurnAttack(wave)));
                // Only in CombatPower games does the interval shrink, by EnemyAttackDecease each
                // time timer reaches TimeEnemyAttack, down to 0.15.
                if (Common.Service<GamePlayState>.Instance.TypeGame == TypeGame.CombatPower)
                {
                    if (timer >= wave.CombatDiff.TimeEnemyAttack)
                    {
                        timeDelay = timeDelay - wave.CombatDiff.EnemyAttackDecease > MinTimeEnemyAttack ? timeDelay - wave.CombatDiff.EnemyAttackDecease : MinTimeEnemyAttack;
                        w = Yielders.Get(timeDelay);
                        timer = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// Sends NumEnemyAttack random tracked enemies at the player, waiting DistanceTimeAttack
        /// before each pick.
        /// </summary>
        public IEnumerator EnemyTurnAttack(WaveData wave)
        {
            var w = Yielders.Get(wave.DistanceTimeAttack);
            int count = 0;
            while (count < wave.NumEnemyAttack)
            {
                yield return w;

                // While nothing is tracked, the turn keeps waiting without counting.
                if (inGameEnemies.Count > 0)
                {
                    var e = inGameEnemies[UnityEngine.Random.Range(0, inGameEnemies.Count)].GetComponent<EnemyMove>();
                    // A pick that is already attacking is skipped but still counts toward
                    // NumEnemyAttack.
                    if (!e.IsAttacking)
                    {
                        e.IsAttacking = true;
                        e.MoveAttackPlayer(Ease.OutQuad);
                    }
                    count++;
                }
            }
        }

        /// <summary>
        /// Spawns number rocks of one size evenly over Duration; Duration 6 and number 3 give one
        /// rock every 2 s, and with number 0 the loop does not run.
        /// </summary>
        public IEnumerator SpawnRocks(float hpScale, EnemyPool.RockType rockType, int number, RockData rockData)
        {
            var range = Mathf.Abs(rockData.Range);
            float time = rockData.Duration / number;

            var direct = rockData.EndPosition - rockData.StartPosition;
            // Rotates the rock to face along start to end; +90 aligns the sprite.
            var angle = new Vector3(0f, 0f, Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg + 90f);

            var w = Yielders.Get(time);
            for (int i = 0; i < number; i++)
            {
                var rock = Common.Singleton<EnemyPool>.Instance.SpawnRandomRock(rockType).GetComponent<Rock>();
                rock.MoveSpeed = rockData.Speed;
                rock.transform.eulerAngles = angle;

                inGameEnemies.Add(rock.transform);

                // Each rock starts at StartPosition shifted sideways by a random x within plus or
                // minus Range.
                rock.transform.position = rockData.StartPosition +
                    new Vector3(UnityEngine.Random.Range(-range, range), 0);

                rock.InitRockHp(hpScale);
                rock.AddOnDieListener(() =>
                {
                    inGameEnemies.Remove(rock.transform);
                });
                yield return w;
            }
            yield return null;
        }

        /// <summary>
        /// Gift Box
        /// </summary>
        /// <returns></returns>
        private IEnumerator SpawnGiftBox(GiftBoxWaveData giftBoxData, WaveData wave)
        {
            // Unity's integer Random.Range excludes the max, so x is one of -3 to 2.
            int range = 3;
            // Boxes appear one unit above BulletMoveRangY.
            float positionY = GameConfig.Instance.BulletMoveRangY;
            // Spreads NumGiftBox boxes evenly over Duration.
            float time = giftBoxData.Duration / giftBoxData.NumGiftBox;
            var w = Yielders.Get(time);
            for (int i = 0; i < giftBoxData.NumGiftBox; i++)
            {
                GiftBox giftBox = Common.Singleton<EnemyPool>.Instance.SpawnGiftBox().GetComponent<GiftBox>();

                inGameEnemies.Add(giftBox.transform);

                giftBox.transform.position = new Vector3(UnityEngine.Random.Range(-range, range), positionY + 1f);
                // Box HP comes from the wave's Hp, not from hpScale.
                giftBox.Init(giftBoxData.Speed, wave.Hp);

                // Boxes leave tracking when they disappear, not through a die listener.
                giftBox.onDisappear.AddListener(() =>
                {
                    inGameEnemies.Remove(giftBox.transform);
                });
                yield return w;
            }

            yield return null;
        }

        /// <summary>
        /// Stops and forgets every spawner coroutine; the early return skips the work when none are
        /// held.
        /// </summary>
        private void StopCoroutines()
        {
            if (waveCoroutines.Count <= 0)
                return;

            for (int i = 0; i < waveCoroutines.Count; i++)
            {
                StopCoroutine(waveCoroutines[i]);
            }

            waveCoroutines.Clear();
        }

        /// <summary>
        /// Builds dropItems for an enemy wave: every slot starts at -1, then each item of
        /// wave.Items, repeated Num times, goes to a random free slot below NumEnemiesCanHaveItem,
        /// where 0 means all slots. With 10 enemies, limit 4 and items A twice and B once, three of
        /// slots 0 to 3 get an item.
        /// </summary>
        private void CalculateItemDrop(int number, WaveData wave)
        {
            var numCanHaveItem = wave.Items.NumEnemiesCanHaveItem;
            if (numCanHaveItem == 0)
                numCanHaveItem = number;

            dropItems = new int[number];
            for (int i = 0; i < number; i++)
            {
                dropItems[i] = -1;
            }

            var itemsDrop = new List<ItemType>();
            foreach (var drop in wave.Items.List)
            {
                for (int j = 0; j < drop.Num; j++)
                {
                    itemsDrop.Add(drop.Type);
                }
            }

            // Slots are chosen only in [0, numCanHaveItem), so items land on the first
            // numCanHaveItem kills. If there are more items than numCanHaveItem slots, the while
            // loop below never finds a free slot and spins forever.
            int slot = UnityEngine.Random.Range(0, numCanHaveItem);

            for (int i = 0; i < itemsDrop.Count; i++)
            {
                // Redraws until a free slot turns up; the previous slot is kept as the first
                // guess.
                while (dropItems[slot] != -1)
                {
                    slot = UnityEngine.Random.Range(0, numCanHaveItem);
                }

                dropItems[slot] = (int)itemsDrop[i];
            }
        }

        /// <summary>
        /// Stops the spawners, releases LoadWave's wait on paths, and kills every tracked object
        /// that has an EnemyBase with Die(false).
        /// </summary>
        public void KillAllEnemies()
        {
            StopCoroutines();
            countPathDone = int.MaxValue;
            // Iterates a copy, since die listeners remove entries from inGameEnemies.
            foreach (var e in inGameEnemies.ToList())
            {
                if (e.GetComponent<EnemyBase>() != null)
                {
                    e.GetComponent<EnemyBase>().Die(false);
                }
            }

            inGameEnemies.Clear();
        }

        /// <summary>
        /// Steps waveIndex back by one, clamped at -1, then clears the field; waveIndex 0 becomes
        /// -1.
        /// </summary>
        public void ReplayCurentWave()
        {
            StopCoroutines();
            countPathDone = int.MaxValue;
            waveIndex = waveIndex - 1;

            if (waveIndex < -1)
                waveIndex = -1;

            KillAllEnemies();

        }

        /// <summary>
        /// Like ReplayCurentWave but steps back two: waveIndex 3 becomes 1, and 1 becomes -1.
        /// </summary>
        public void PlayerPreviousWave()
        {
            StopCoroutines();
            countPathDone = int.MaxValue;
            waveIndex = waveIndex - 2;
            if (waveIndex < -1)
                waveIndex = -1;

            KillAllEnemies();

        }
    }
}
