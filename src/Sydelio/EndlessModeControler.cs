/*
 * Runs endless mode as an unending series of 15-wave blocks. Each block is drawn at random from a
 * window of six levels that moves up as waveIndex grows, and ends with one of those levels' boss
 * waves. Each wave's enemy HP scale comes from _currentCP, which rises after every cleared wave by
 * _cpPerTime, itself raised by 25 per block. After each wave, the score, round and earned round
 * rewards go to the backup data; a player hit saves score and round again and opens the endless
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class EndlessModeControler : BaseLoadWaveControler<EndlessModeControler>
    {
        //Flags
        public bool IsTestRound = false;

        public int CPEndless { get { return _currentCP; } }
        public int CurrentEndless { get { return waveIndex; } }
        public static int CoinPerWave { get { return _coinPerWave; } }
        public static int NumberWavePerBoss { get { return _numberWavePerBoss; } }
        public static int NumberCoinPerTimeIncrease { get { return _numberCoinPerTimeIncrease; } }
        /// <summary>
        /// Level number shown to the player, one past the zero-based selected level.
        /// </summary>
        public static int GetLevel => Service<GamePlayState>.Instance.CurrentLevelSelect + 1;
        public static int FuelEndless => _fuelEndless;

        //Endless Mode
        [Space(10)]
        [Header("FOR END LESS MODE")]
        [SerializeField]
        private int _baseCP = 1400;

        //Endless Mode
        private int _currentCP;
        private float _hpScale = 0;
        private int _rewardPerTime;

        private int _cpPerTime;

        #region ENDLESS_MODE

        //PARAM
        private static int _baseCoin = 300;
        private static int _coinPerWave = 50;
        private static int _numberCoinPerTimeIncrease = 25;
        private static int _numberCPPerWave = 25;
        private static int _numberCPPerIncrease = 25;
        /// <summary>
        /// Size of each generated block; the last slot of a block takes a boss wave.
        /// </summary>
        private static int _numberWavePerBoss = 15;//quarter 
        /// <summary>
        /// A wave drops an item when waveIndex, before it advances, is a multiple of this.
        /// </summary>
        private static int _levelPerItem = 5;//era 
        private static int _fuelEndless = 3;
        #endregion

        #region LOAD_WAVE_METHOD
        /// <summary>
        /// Appends waves for slots numberWasLoad up to 14 of the current block. The level window
        /// starts at 6 × floor((waveIndex + 1) / 15), clamped to the last six levels: waveIndex 14
        /// gives levels 6 to 11, and with 30 levels a block index of 5 or more gives levels 24 to
        /// 29.
        /// </summary>
        private void LoadWaveForEndless(ref List<WaveData> currentWaves, bool hasMeteor = false, int numberWasLoad = 0)
        {
            //reset has meteor
            bool tempHasMeteor = false;

            List<WaveData> waveCanUse = new List<WaveData>();
            List<LevelData> currentLevelData = new List<LevelData>();
            List<WaveData> bossWaves = new List<WaveData>();

            //list index wave can use
            List<int> wavesCanLoad = new List<int>();

            //get range level can use
            int currBossIndex = Mathf.FloorToInt((waveIndex + 1) / (float)_numberWavePerBoss);
            int posStart = currBossIndex * 6 < GameConfig.Instance.NumLevelOfGame ?
                currBossIndex * 6 : GameConfig.Instance.NumLevelOfGame - 6;

            for (int levelIndex = posStart, count = 0; levelIndex < GameConfig.Instance.NumLevelOfGame && count < 6; levelIndex++, count++)
            {
                currentLevelData.Add(Service<LevelService>.Instance.GetById(levelIndex));
            }

            foreach (var level in currentLevelData)
            {
                // Boss and gift box waves are never drawn as normal waves, and rock waves are left
                // out when hasMeteor is true; each level gives at most its first boss wave.
                waveCanUse.AddRange(level.Waves.FindAll(wave => wave.WaveType != WaveType.Boss && wave.WaveType != WaveType.GiftBox && (!hasMeteor || wave.WaveType != WaveType.Rock)));
                var bossWaveCanUse = level.Waves.Find(wave => wave.WaveType == WaveType.Boss);
                if (bossWaveCanUse != null)
                {
                    bossWaves.Add(bossWaveCanUse);
                }
            }

            for (int i = 0; i < waveCanUse.Count; i++)
            {
                wavesCanLoad.Add(i);
            }

            for (int i = numberWasLoad; i < _numberWavePerBoss; i++)
            {
                //reset  to load next wave can has meteor
                if (wavesCanLoad.Count == 0)
                {
                    // A fresh pool is built for the remaining slots starting at i, leaving rock
                    // waves out if one was already picked in this pass; the loop stops because the
                    // recursive call fills the rest.
                    LoadWaveForEndless(ref currentWaves, tempHasMeteor, i);
                    break;
                }

                // The last slot takes a random boss wave from the window; if no level has one, it
                // gets a normal wave.
                if (i == _numberWavePerBoss - 1 && bossWaves.Count > 0)
                {
                    //add boss wave when loop to end wave
                    currentWaves.Add(bossWaves[Random.Range(0, bossWaves.Count)]);
                }
                else
                {
                    int randomIndex = Random.Range(0, wavesCanLoad.Count);
                    currentWaves.Add(waveCanUse[wavesCanLoad[randomIndex]]);

                    if (waveCanUse[wavesCanLoad[randomIndex]].WaveType == WaveType.Rock)
                    {
                        // Picking one rock wave removes every rock wave from the pool, so a pool
                        // pass holds at most one.
                        wavesCanLoad.RemoveAll(index => waveCanUse[index].WaveType == WaveType.Rock);
                        tempHasMeteor = true;
                    }
                    else
                    {
                        // A picked wave leaves the pool, so a block repeats none until the refill.
                        wavesCanLoad.RemoveAt(randomIndex);
                    }
                }
            }
        }

        #endregion


        #region ENDLESS_MODE_METHOD

        private IEnumerator LoadEndless()
        {
            float coinBonusCard = MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus);
            // Starting coin is the base 300 times the coin bonus percent, rounded up, e.g. a bonus
            // of 1.2 gives 360.
            Service<GamePlayState>.Instance.InGameCoin = Mathf.CeilToInt(_baseCoin * coinBonusCard);
            _currentCP = _baseCP;
            if (Service<GamePlayState>.Instance.EndlessSkipItemId < 0) //dont use skipitem
            {
                Service<GamePlayState>.Instance.SetInGameScore(0);
                waveIndex = 0;
            }
            else
            {
                // A skip spends one of that item, starts from its score and wave and credits round
                // rewards up to that wave; the id is reset to -1 so the next run starts normally.
                var gs = Service<GamePlayState>.Instance;
                MonoService<GameData>.Instance.PlayerInfo.UseEndlessSkipItem(gs.EndlessSkipItemId, 1);
                var endlessSkipItem = MonoService<GameData>.Instance.EndlessData.SkipItems[gs.EndlessSkipItemId];
                gs.SetInGameScore(endlessSkipItem.Score);
                waveIndex = endlessSkipItem.Wave - 1; //loop start always wave + 1

                //check when skip reveive round rewards 
                CheckRoundRewardWhenSkip();

                gs.EndlessSkipItemId = -1;
            }

            //increase CP every wave
            _cpPerTime = _numberCPPerWave;
            List<WaveData> waves = new List<WaveData>();
            while (true)
            {
                // Each pass appends a block and plays waves until waveIndex reaches the list's
                // end. After a skip, blocks are appended without play until the list covers
                // waveIndex, e.g. waveIndex 29 starts at the second block's last wave, and
                // _cpPerTime still rises once per appended block.
                LoadWaveForEndless(ref waves);
                while (waveIndex < waves.Count)
                {
                    yield return LoadEndlessWave(waves[waveIndex]);
                }
                _cpPerTime += _numberCPPerIncrease;
            }
        }
        /// <summary>
        /// The HP scale is computed from the CP before the delays. The wave is announced and run,
        /// and the wave is not ended until every in-game enemy is gone.
        /// </summary>
        private IEnumerator LoadEndlessWave(WaveData wave)
        {
            if (wave.UseWarning)
            {
                foreach (var position in wave.WarningPositions)
                {
                    Singleton<EffectPool>.Instance.ShowWarningWave(position);
                }
            }

            _hpScale = MonoService<GameData>.Instance.CalculateHpScale(_currentCP);

            yield return Yielders.Get(0.8f);

            EventDispatcher.Dispatch(new GameEvent.OnStartWave(waveIndex, 0, CPEndless, ModePlay.Endless, wave.WaveType));

            yield return Yielders.Get(1.5f);
            yield return LoadWave(_hpScale, wave);
            yield return new WaitUntil(() => inGameEnemies.Count <= 0);//give reward  after kill all the enemies

            EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);
            MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();
            StopWaveCorountine();
            // CP grows by _cpPerTime per cleared wave, e.g. 1400, 1425, 1450 through the first
            // block, then by 50 per wave in the second.
            _currentCP += _cpPerTime;

            //spawn item per 5 wave
            if (waveIndex % _levelPerItem == 0)
            {
                var item = Singleton<ItemPool>.Instance.SpawnItem();
                item.transform.position = new Vector3(Random.Range(-2f, 2f), GameConfig.Instance.BulletMoveRangY - 1);
                item.SetItem(1);
            }

            waveIndex++;
            // After the increment, curRound in CheckRoundReward is the number of cleared waves
            // plus one, e.g. clearing the first wave checks round 2.
            CheckRoundReward();
            yield return Yielders.Get(1.8f);
        }

        public void StartGame()
        {
            var player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                // A player hit records the current score and round (waveIndex + 1) to the backup
                // data before opening the endless popup.
                player.onPlayerHitBullet.AddListener(() =>
                {
                    MonoService<GameData>.Instance.BackupData.EndlessScore = Service<GamePlayState>.Instance.InGameScore;
                    MonoService<GameData>.Instance.BackupData.EndlessRound = waveIndex + 1;

                    UIManager.Instance.PopupPage.ShowEndlessPopup(true);
                });
            }

            StartCoroutine(LoadEndless());
        }
        /// <summary>
        /// From the last configured round onward, that round's rewards repeat every 15 rounds, e.g.
        /// a last InRound of 50 pays at 50, 65, 80. Before it, only an entry whose InRound equals
        /// curRound pays, and the first match ends the search.
        /// </summary>
        private void CheckRoundReward()
        {
            var roundRewardEndlessData = MonoService<GameData>.Instance.EndlessData.RoundRewards;
            int curRound = waveIndex + 1;
            int lastIndex = roundRewardEndlessData.Count - 1;

            //save original data in back up data
            var backupData = MonoService<GameData>.Instance.BackupData;
            backupData.EndlessScore = Service<GamePlayState>.Instance.InGameScore;
            backupData.EndlessRound = curRound;
            // Slot 0 of EndlessReward holds coins, e.g. 100 before, 150 after and a bonus of 1.2
            // store 100 + ceil(60) = 160.
            int coinBefore = backupData.EndlessReward[0];

            if (curRound >= roundRewardEndlessData[lastIndex].InRound)
            {
                if ((curRound - roundRewardEndlessData[lastIndex].InRound) % 15 == 0)
                {
                    for (int infoIndex = 0; infoIndex < roundRewardEndlessData[lastIndex].Infor.Count; infoIndex++)
                    {
                        backupData.GetEndlessReward((int)roundRewardEndlessData[lastIndex].Infor[infoIndex].Type, roundRewardEndlessData[lastIndex].Infor[infoIndex].Number);
                    }
                }
            }
            else
            {
                for (int i = 0; i < roundRewardEndlessData.Count; i++)
                {
                    if (curRound == roundRewardEndlessData[i].InRound)
                    {
                        for (int infoIndex = 0; infoIndex < roundRewardEndlessData[i].Infor.Count; infoIndex++)
                        {
                            backupData.GetEndlessReward((int)roundRewardEndlessData[i].Infor[infoIndex].Type, roundRewardEndlessData[i].Infor[infoIndex].Number);
                        }
                        break;
                    }
                }
            }
            // The coin bonus is applied to this round's coin only; coin stored before keeps its
            // bonus from its own round.
            backupData.EndlessReward[0] = coinBefore + Mathf.CeilToInt((backupData.EndlessReward[0] - coinBefore) * MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus));
            backupData.SaveData();
        }

        /// <summary>
        /// Credits every reward entry whose InRound is at or below the skipped-to round, stopping
        /// at the first larger one, so entries must be in ascending InRound order. Each entry pays
        /// once here, and the whole coin total is then multiplied by the bonus.
        /// </summary>
        private void CheckRoundRewardWhenSkip()
        {
            var roundRewardEndlessData = MonoService<GameData>.Instance.EndlessData.RoundRewards;
            var backupData = MonoService<GameData>.Instance.BackupData;

            int curRound = waveIndex + 1;
            for (int i = 0; i < roundRewardEndlessData.Count; i++)
            {
                if (curRound >= roundRewardEndlessData[i].InRound)
                {
                    for (int infoIndex = 0; infoIndex < roundRewardEndlessData[i].Infor.Count; infoIndex++)
                    {
                        backupData.GetEndlessReward((int)roundRewardEndlessData[i].Infor[infoIndex].Type, roundRewardEndlessData[i].Infor[infoIndex].Number);
                    }
                }
                else
                {
                    break;
                }
            }
            backupData.EndlessReward[0] = Mathf.CeilToInt(backupData.EndlessReward[0] * MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus));
            backupData.SaveData();
        }

        #endregion



        //TEST
        private void ForTestRound()
        {
            // In test mode waveIndex jumps to 14 and then by 15, landing on 14, 29, 44, the last
            // slot of each block where the boss wave goes; otherwise it advances by one.
            if (IsTestRound)
            {
                if (waveIndex == 0)
                {
                    waveIndex += 14;
                }
                else
                {
                    waveIndex += 15;
                }
            }
            else
            {
                waveIndex++;
            }
        }

        public void SetTestRound()
        {
            // Test rounds can only be turned on in Endless mode.
            if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
            {
                IsTestRound = true;
            }
        }

    }

}
