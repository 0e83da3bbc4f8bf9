public enum MOEventHandleType
{
    Trigger,
    Responser,
    Ask,
    CheckState        //check state is triggered before, but it mustn't trigger this event any times.
}
