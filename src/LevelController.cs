/// <summary>
/// Holds the level and stage being played. Levels and stages start at 1, as LevelConfig numbers
/// them; clearing the last stage of the user's newest level unlocks the next one.
/// </summary>
public sealed class LevelController
{
    private static LevelController instance_ = null;
    public static LevelController Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new LevelController();
            }
            return instance_;
        }
    }

    private int _currentLevel = 1;
    private int _currentStage = 1;

    private LevelController()
    {
    }

    public int CurrentLevel
    {
        get { return _currentLevel; }
    }

    public int CurrentStage
    {
        get { return _currentStage; }
    }

    /// <summary>
    /// Selects a level and starts it from its first stage, or, with resumeSavedStage on the user's
    /// newest level, from the stage saved in the profile.
    /// </summary>
    public void InitWithLevelSelected(int level, bool resumeSavedStage)
    {
        _currentLevel = level;
        _currentStage = 1;

        User user = User.Instance;
        if (resumeSavedStage && level == user.Level && Levels.GetStage(level, user.Stage) != null)
        {
            _currentStage = user.Stage;
        }
    }

    public bool IsCurrentLevelUnlocked()
    {
        return _currentLevel <= User.Instance.Level;
    }

    /// <summary>
    /// Moves to the next stage and returns true; after the level's last stage it returns false and,
    /// on the user's newest level below the last one, unlocks the next level.
    /// </summary>
    public bool GoToNextStage()
    {
        User user = User.Instance;
        if (Levels.GetStage(_currentLevel, _currentStage + 1) != null)
        {
            _currentStage++;
            // Progress inside the newest level is saved, so Tracker and a resumed battle see it.
            if (_currentLevel == user.Level && _currentStage > user.Stage)
            {
                user.SaveGameProgress(_currentLevel, _currentStage);
            }
            return true;
        }

        // The last level is saved one past the maximum by UIEnd instead.
        if (_currentLevel == user.Level && _currentLevel < Levels.GetMaxLevel())
        {
            user.SaveGameProgress(_currentLevel + 1, 1);
        }
        return false;
    }

    /// <summary>
    /// Number of waves in the current stage, 0 when the stage is not configured.
    /// </summary>
    public int GetMaxWave()
    {
        StageInfo stage = Levels.GetStage(_currentLevel, _currentStage);
        return stage != null ? stage.waves.Count : 0;
    }

    private static LevelConfig Levels
    {
        get { return Config.Get<LevelConfig>(); }
    }
}
