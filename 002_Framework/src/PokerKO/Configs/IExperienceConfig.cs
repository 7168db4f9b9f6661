/*
 * Supplies the highest level and the experience needed to level up from a given level.
 */
namespace PokerKO.Configs
{
    public interface IExperienceConfig
    {
        int MaxLevel { get; }

        int GetLevelUpExperience(int level);
    }
}
