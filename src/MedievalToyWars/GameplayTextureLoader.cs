/*
 * Registers a texture manager for each chapter's sprite collection and for every frame of each
 * animated trajectory, then loads and unloads those textures by the same ids. LoadGameplayTextures
 * loads the chapter collection and all trajectory frames, skipping anything already loaded, and
 * records the chapter in sCurrentChapterIdentification. The static constructor subscribes
 * OnEndLoadingLevel, so each finished scene load is checked against that recorded chapter. If the
 * new scene is not a level, or is a level of another chapter, the chapter collection and all
 * trajectory frames are unloaded; a level of the same chapter keeps them loaded.
 */
using System;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Databases;
using peldador.TextureLoader;
using peldador.MedievalToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars;
using peldador.Utils;
using peldador.MedievalToyWars.ChapterDecoration;

namespace peldador.MedievalToyWars
{
    public static class GameplayTextureLoader
    {
        #region private atributes
        
        /// <summary>
        /// guarda el último chapter donde se está jugando para saber cuando salimos,
        /// para así eliminar los recursos de entorno gráfico de la memoria
        /// </summary>
        static ChapterIdentification sCurrentChapterIdentification;

        #endregion

        #region constructor

        /// <summary>
        /// la única utilidad del constructor estático es que el método estático no sea no determinista
        /// solamente se llamará la primera vez
        /// </summary>
        static GameplayTextureLoader()
        {
            // A static constructor runs once, before the first use of any static member, so the
            // handler is subscribed exactly once whichever public method is called first.
            LoadingManager.OnEndLoadingLevel += OnEndLoadingLevel;
        }

        #endregion

        #region public static methods

        public static void RegisterAllTextureCollections()
        {
            //registro de las texturas de escenarios
            foreach (var chapter in ChaptersDatabase.GetAllChapters())
            {
                // The collection name is both the registration id and the asset name handed to the
                // manager.
                var assetId = chapter.Identification.GetSpecificGuiElementsCollectionName();

                TextureLoaderManager.AddTextureManager(assetId, new Tk2dSpriteCollectionTextureManager(assetId));

            }

            //registro de las texturas de las animaciones de trajectories
            IterateThroughtTrajectoryAnimations(delegate(Type ammunitionType, TrajectoryAnimationConfiguration trajectoryAnimationConfiguration)
            {
                // Converted to an array so that index i can number the file path below.
                var assetsIds = trajectoryAnimationConfiguration.GetTexturesNames().ToArray();

                for (int i = 0; i < assetsIds.Length; i++)
                {
                    // D2 pads the index to two digits: for an ammunition type named Arrow, index 3
                    // gives Arrow/Arrow03 under the textures and trajectory folders. The i-th name
                    // from GetTexturesNames is therefore bound to the i-th numbered file.
                    string path = SpecialFolders.Textures + "/" + SpecialFolders.Trajectory + "/" + ammunitionType.Name + "/" + ammunitionType.Name + i.ToString("D2");

                    TextureLoaderManager.AddTextureManager(assetsIds[i], new UnityTextureManager(path));
                }
            });
        }       


        private static void IterateThroughtTrajectoryAnimations(Action<Type, TrajectoryAnimationConfiguration> action)
        {
            // Types whose configuration has no animation are skipped, so registering, loading and
            // unloading all cover the same set of textures.
            foreach (var ammunitionType in GameConstants.TRAJECTORY_CONFIGURATIONS.Keys)
            {
                TrajectoryConfiguration trajectoryConfiguration = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType];

                if (trajectoryConfiguration.HasAnimation)
                    action(ammunitionType, trajectoryConfiguration.AnimationConfiguration);
            }
        }       
        
        private static void UnloadGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            TextureLoaderManager.Unload(chapterIdentification.GetSpecificGuiElementsCollectionName());
        }

        private static void UnloadTrajectoryAnimationsTextures()
        {
            IterateThroughtTrajectoryAnimations(delegate(Type ammunitionType, TrajectoryAnimationConfiguration trajectoryAnimationConfiguration)
            {
                foreach (string assetId in trajectoryAnimationConfiguration.GetTexturesNames())
                    TextureLoaderManager.Unload(assetId);
            });
        }

        private static void LoadGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            // The chapter is recorded even when its collection is already loaded, so the
            // end-of-level check compares against the chapter requested most recently.
            sCurrentChapterIdentification = chapterIdentification;
            var assetId = chapterIdentification.GetSpecificGuiElementsCollectionName();

            // The IsLoaded check lets this be called again for a chapter that is already in memory
            // without loading it twice.
            if(!TextureLoaderManager.IsLoaded(assetId))
                TextureLoaderManager.Load(chapterIdentification.GetSpecificGuiElementsCollectionName());
        }


        private static void LoadTrajectoryAnimationsTextures()
        {
            IterateThroughtTrajectoryAnimations(delegate(Type ammunitionType, TrajectoryAnimationConfiguration trajectoryAnimationConfiguration)
            {
                foreach (string assetId in trajectoryAnimationConfiguration.GetTexturesNames())
                    if (!TextureLoaderManager.IsLoaded(assetId))
                        TextureLoaderManager.Load(assetId);
            });
        }



        #endregion

        #region public methods

        public static void LoadGameplayTextures(ChapterIdentification chapterIdentification)
        {
            LoadGameplayTextureCollection(chapterIdentification);
            LoadTrajectoryAnimationsTextures();
        }
        /// <summary>
        /// Fetches the collection by its id; this method does not check or trigger loading, so
        /// LoadGameplayTextures for the chapter is expected to have run first.
        /// </summary>
        public static tk2dSpriteCollectionData GetGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            return TextureLoaderManager.GetTexture<tk2dSpriteCollectionData>(
                chapterIdentification.GetSpecificGuiElementsCollectionName()
                );
        }

        #endregion

        #region event handlers

        /// <summary>
        /// gestiona el evento que se dispara cuando la carga de una escena ha terminado
        /// </summary>
        /// <param name="loadingLevelName">el nombre de la  escena</param>
        private static void OnEndLoadingLevel(string loadingLevelName)
        {
            // The Try lookup returns the default value when the scene name does not identify a
            // level.
            LevelIdentification levelIdentification
                = LevelNameProcessor.TryGetLevelIdentification(loadingLevelName);

            // Before any chapter has been loaded, there is nothing to release.
            if (sCurrentChapterIdentification != default(ChapterIdentification))
            {
                // A scene that is not a level, or that belongs to another chapter, unloads the
                // chapter collection. The trajectory frames are unloaded together with it.
                if (levelIdentification == default(LevelIdentification) ||
                    !levelIdentification.ChapterId.Equals(sCurrentChapterIdentification.ChapterId))
                {
                    UnloadGameplayTextureCollection(sCurrentChapterIdentification);
                    UnloadTrajectoryAnimationsTextures();
                }
            }
        }


        #endregion
    }
}
