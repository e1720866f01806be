/*
 * Base MonoBehaviour with an inspector-editable multi-line description and three virtual skill
 * hooks. Each hook is empty until a subclass overrides it.
 */
using UnityEngine;

namespace Combo
{   
    public class Ability : MonoBehaviour
    {
        [Multiline]
        public string description;
        protected SpineController _controller;
        
        virtual public void Skill_1()
        {

        }

        virtual public void Skill_2()
        {

        }

        virtual public void Ulitimate()
        {

        }
    }
}
