/// <summary>
/// Two ways a move ends on arrival: an immediate stop or a slowed arrival.
/// </summary>
public enum ArriveMoveEnum
{
    IMMDIATELY_STOP,
    ARRIVE_SLOW
}
