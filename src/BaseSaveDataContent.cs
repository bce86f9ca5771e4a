/*
 * Base class for serializable save content; each subclass must supply its own default
 * initialisation.
 */
using System;

[Serializable]
public abstract class BaseSaveDataContent : ISaveDataContent
{
    public abstract void InitDataContent();
}
