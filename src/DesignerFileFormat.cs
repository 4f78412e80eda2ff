using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

    /// <summary>
    /// A saved design: its name and every change made. At runtime the changes live in one ordered
    /// list. For JSON they are split into per-type lists, and each action's order number restores
    /// the sequence on load.
    /// </summary>
    internal class DesignerFileFormat
    {
        #region Extension

        public const string EXTENSION = ".homedesigner";

        #endregion

        #region Public Fields

        public string name;

        #endregion

        #region Non Serializable Fields

        // Ordered list containing all changes from the color, material, and swap changes.
        [JsonIgnore]
        private List<DesignerAction> changesOrdered;

        #endregion

        #region Constructors

        public DesignerFileFormat()
        {
            changesOrdered = new List<DesignerAction>();
            colorChanges = new List<ChangedColorAction>();
            materialChanges = new List<ChangedMaterialAction>();
            swapChanges = new List<SwapAction>();
        }

        #endregion

        #region Serializable Fields

        /**
         * The following are not meant to be accessed except during the serializing phase.
         * 
         * TL;DR Do not use these fields. Use the changesOrdered field instead of these
         */

        public List<ChangedColorAction> colorChanges { get; set; }
        public List<ChangedMaterialAction> materialChanges { get; set; }
        public List<SwapAction> swapChanges { get; set; }

        /// <summary>
        /// The last order number handed out. It is saved, so changes added after a load continue
        /// the numbering.
        /// </summary>
        public int currentOrderIndex { get; set; }

        /// <summary>
        /// Responsible for providing a value for every action before all changes are saved. This structure will allow for a 
        /// division of each action into their respective lists so the correct action is easy to call and the order of calls is 
        /// already sorted.
        /// </summary>
        /// <param name="context"></param>
        [OnSerializing]
        internal void onSerializing(StreamingContext context)
        {
            splitAllChangesIntoBaseTypes();
        }

        #endregion

        #region Deserializable Fields

        /// <summary>
        /// Responsible for reorganizing all the changes into one ordered structure upon de-serialization of the file.
        /// This structure will allow for a division of each action into their respective lists so the correct action 
        /// is easy to call and the order of calls is already sorted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        internal void onDeserialized(StreamingContext context)
        {
            mergeChangesIntoOrdered();
        }

        #endregion

        /// <summary>
        /// Adds the actionn to the changesOrdered list and increments the current order index
        /// </summary>
        /// <param name="action">Which action to add to the stack order.</param>
        public void add(DesignerAction action)
        {
            // Numbering starts at 1: three adds on a new file give orders 1, 2 and 3.
            action.order = (++currentOrderIndex); // First increment the order index, then assign the new value to the change
            changesOrdered.Add(action);
        }

        /// <summary>
        /// Called before the file is serialized. Splits the changesOrdered list of all changes into the sub categories.
        /// </summary>
        private void splitAllChangesIntoBaseTypes()
        {
            // Emptied first, so a second save, or a save after a load, lists each action once.
            colorChanges.Clear();
            materialChanges.Clear();
            swapChanges.Clear();
            changesOrdered.ForEach((action) =>
            {
                // Matches only when the action's type is ChangedColorAction itself or one of its
                // bases. An action matching none of the three checks is not saved.
                if (action.GetType().IsAssignableFrom(typeof(ChangedColorAction)))
                {
                    colorChanges.Add((ChangedColorAction)action);
                }
                else if (action.GetType().IsAssignableFrom(typeof(ChangedMaterialAction)))
                {
                    materialChanges.Add((ChangedMaterialAction)action);
                }
                else if (action.GetType().IsAssignableFrom(typeof(SwapAction)))
                {
                    swapChanges.Add((SwapAction)action);
                }
            });
        }

        /// <summary>
        /// Called after the file is de-serialized. Merges all the sub categories of actions back into one list and sorts them by the order number.
        /// </summary>
        private void mergeChangesIntoOrdered()
        {
            // Rebuilt from the typed lists, then sorted by order so replay follows the sequence
            // the changes were made in. List.Sort is not stable, so equal order numbers may swap.
            changesOrdered = new List<DesignerAction>();
            colorChanges.ForEach((action) =>
            {
                changesOrdered.Add(action);
            });

            materialChanges.ForEach((action) =>
            {
                changesOrdered.Add(action);
            });

            swapChanges.ForEach((action) =>
            {
                changesOrdered.Add(action);
            });

            changesOrdered.Sort((first, second) =>
            {
                if (first.order > second.order)
                {
                    return 1;
                }
                else if (first.order < second.order)
                {
                    return -1;
                }
                return 0;
            });
        }

        public List<DesignerAction> getChanges()
        {
            // This is the live list, so callers that add to or remove from it change the design.
            return changesOrdered;
        }
    }
