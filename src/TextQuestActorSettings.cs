/*
 * Inspector-set data for a text quest: the actors, each with an id, a name id and an avatar, plus
 * the hero's name id and avatar and a base price that defaults to 1. All of it is exposed through
 * read-only properties. The component requires a DialogueTreeContainer on the same GameObject.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(DialogueTreeContainer))]
public class TextQuestActorSettings : MonoBehaviour
{
    [SerializeField] private ActorDescriptor[] m_actors;
    [SerializeField] private string m_heroNameId;
    [SerializeField] private Sprite m_heroAvatar;
    [SerializeField] private int m_basePrice = 1;

    public ActorDescriptor[] Actors { get { return m_actors; } }
    public int BasePrice { get { return m_basePrice; } }
    public string HeroNameId { get { return m_heroNameId; } }
    public Sprite HeroAvatar { get { return m_heroAvatar; } }


    [Serializable]
    public class ActorDescriptor
    {
        public string m_actorId;
        public string m_actorNameId;
        public Sprite m_avatar;
    }
}
