/// <summary>
/// The hero-unlock quests. Each value is the index of the hero its quest unlocks, the same index
/// GameManager.InitQuest writes as the quest reward and UpdateManager.AddNewHero hires from
/// teamMember: 0 Optimus, 1 BumbleBee, 2 BulkHead, 3 Ratchet, 4 Magnus.
/// </summary>
public enum heroesUnlockQuest
{
    heroUnlock1 = 0,
    heroUnlock2 = 1,
    heroUnlock3 = 2,
    heroUnlock4 = 3,
    heroUnlock5 = 4
}
