using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoolEngine.Engine
{
    /// <summary>
    /// A class that stores information about the status of the game at any given moment,
    /// presenting useful tracking of the models.
    /// </summary>
    public class SceneGraph
    {
        #region Constructors
        /// <summary>
        /// Initialises a new instance of SceneGraph.
        /// </summary>
        /// <param name="game">
        /// The game that will be used to fetch effects and such.
        /// </param>
        public SceneGraph(CoolGame game)
        {
            // The game is stored but not read by any code in this class.
            Game = game;
            // The list is exposed directly, so callers add and remove models themselves;
            // duplicates are not prevented and would be drawn twice.
            Models = new List<Model>();
        }

        #endregion
        #region Properties
        private List<Model> models;
        /// <summary>
        /// A list of all the models that exist in the game world.
        /// </summary>
        public List<Model> Models
        {
            get
            {
                return models;
            }
            private set
            {
                models = value;
            }
        }

        private CoolGame game;
        private CoolGame Game
        {
            get
            {
                return game;
            }
            set
            {
                game = value;
            }
        }
        #endregion
    }
}
