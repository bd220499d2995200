using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Map
{
    public static class MapUnlocker
    {
        /// <summary>
        /// Tenta tornar disponível o nível informado, seguindo as regras de restrição de grupo e respeitando a lógica de preservar um nível já disponível.
        /// </summary>
        /// <param name="levelIdentification"></param>
        /// <returns>True se foi capaz de tornar disponível um nível que específicado, falso se a restrição de grupo não permitiu.</returns>
        public static bool TryUnlockLevel(LevelIdentification levelIdentification)
        {
            // The prior state is read before any write, so the Unknown check below still sees the
            // old value.
            var levelState = SaveManager.GetLevelState(levelIdentification);
            var chapter = ChaptersDatabase.GetChapter(levelIdentification);
            var groupConstraint = chapter.GetGroupConstraint(levelIdentification.GroupId);

            // A level is open if its group has no constraint, if it sits before the constraint
            // level, or if the constraint is already satisfied.
            if (
                groupConstraint == null ||
                levelIdentification.LevelId < groupConstraint.LevelId ||
                SaveManager.IsGroupConstraintFree(groupConstraint))
            {
                // Only Unknown or Blocked levels are promoted; Available or Accomplished levels
                // are kept, yet the method still returns true.
                if (levelState.LevelState <= LevelStates.Blocked)
                {
                    SaveManager.SetLevelState(levelIdentification, LevelStates.Available);

                    // Clears stale flag animations so the new sequence starts clean.
                    FlagAnimationSetter.Instance.RemovePendingAnimations(levelIdentification);

                    // A level never shown first plays the Blocked reveal and then the Available
                    // one, in that order.
                    if (levelState.LevelState == LevelStates.Unknown)
                    {
                        FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Blocked);
                    }

                    FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.Available);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Exibe em estado bloqueado as fases dos grupos informado como argumento até a fase limite,
        /// e tenta exibir uma fase sem trava como disponível.
        /// </summary>
        /// <param name="groupIdentificationLimit">Identificação do grupo limite da isncrição.</param>
        /// <returns>As fases novas que atingiram um estado diferente de <see cref="LevelStates.Unknown"/>.</returns>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossibleThroughtGroups(GroupIdentification groupIdentificationLimit)
        {
            var result = new System.Collections.Generic.List<LevelIdentification>();
            var chapter = ChaptersDatabase.GetChapter(groupIdentificationLimit);

            var atLeastOneLevelFound = false;

            // Walks every group from 0 up to the limit inclusive, and the "found" flag carries
            // across groups. So at most one level in the whole range becomes Available, and only
            // when none was Available already.
            for (int groupId = 0; groupId <= groupIdentificationLimit.GroupId; groupId++)
            {
                var levelsFromGroup = chapter.GetAllLevelsFromGroup(groupId);
                var groupConstraint = chapter.GetGroupConstraint(groupId);

                for (int i = 0; i < levelsFromGroup.Length; i++)
                {
                    var levelFromGroup = levelsFromGroup[i];

                    if (
                        groupConstraint == null ||
                        levelFromGroup.LevelId < groupConstraint.LevelId ||
                        SaveManager.IsGroupConstraintFree(groupConstraint))
                    {
                        var levelState = SaveManager.GetLevelState(levelFromGroup);
                        var nextLevelState = levelState.LevelState;

                        // Accomplished levels are skipped and do not count as found.
                        if (nextLevelState < LevelStates.Accomplished)
                        {
                            if (nextLevelState == LevelStates.Available)
                            {
                                atLeastOneLevelFound = true;
                            }
                            else
                            {
                                var levelChanged = false;

                                //Não existe outra fase disponível, todas as demais serão bloqueadas.
                                //Se dermos esse estado para as demais fases, ao menos garantimos para a atual que ela não estará no estado NotKnown que não dá acesso negado e faz contar a fase na contagem de fases do grupo informado como argumento.
                                SaveManager.SetLevelState(levelFromGroup, atLeastOneLevelFound ? LevelStates.Blocked : LevelStates.Available);

                                // The Blocked animation is queued only for levels coming from
                                // Unknown, and duplicates are avoided by the pending check.
                                if (nextLevelState <= LevelStates.Unknown)
                                {
                                    if (!FlagAnimationSetter.Instance.HasAnimationPending(levelFromGroup, FlagAnimationType.Blocked))
                                    {
                                        FlagAnimationSetter.Instance.AddPendingAnimation(levelFromGroup, FlagAnimationType.Blocked);
                                        levelChanged = true;
                                    }
                                }

                                // The first not-yet-available level reached becomes Available;
                                // every later one is set to Blocked.
                                if (!atLeastOneLevelFound)
                                {
                                    if (!FlagAnimationSetter.Instance.HasAnimationPending(levelFromGroup, FlagAnimationType.Available))
                                    {
                                        FlagAnimationSetter.Instance.AddPendingAnimation(levelFromGroup, FlagAnimationType.Available);
                                    }

                                    atLeastOneLevelFound = true;
                                    levelChanged = true;
                                }

                                // Only levels whose flag actually changed are returned; an
                                // already-blocked level that stays blocked is not included.
                                if (levelChanged)
                                {
                                    result.Add(levelFromGroup);
                                }
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Exibe em estado bloqueado as fases do grupo que é informado como argumento,
        /// e tenta exibir uma fase sem trava como disponível.
        /// </summary>
        /// <param name="groupIdentification">Identificação do grupo.</param>
        /// <returns>As fases novas que atingiram um estado diferente de <see cref="LevelStates.Unknown"/>.</returns>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossible(GroupIdentification groupIdentification)
        {
            var result = new System.Collections.Generic.List<LevelIdentification>();
            var chapter = ChaptersDatabase.GetChapter(groupIdentification);

            var groupConstraint = chapter.GetGroupConstraint(groupIdentification.GroupId);
            var levelsFromGroup = chapter.GetAllLevelsFromGroup(groupIdentification.GroupId);

            var atLeastOneLevelFound = false;

            for (int i = 0; i < levelsFromGroup.Length; i++)
            {
                var levelFromGroup = levelsFromGroup[i];

                if (
                    groupConstraint == null ||
                    levelFromGroup.LevelId < groupConstraint.LevelId ||
                    SaveManager.IsGroupConstraintFree(groupConstraint))
                {
                    var levelState = SaveManager.GetLevelState(levelFromGroup);
                    var nextLevelState = levelState.LevelState;

                    if (nextLevelState < LevelStates.Accomplished)
                    {
                        if (nextLevelState == LevelStates.Available)
                        {
                            atLeastOneLevelFound = true;
                        }
                        else
                        {
                            var levelChanged = false;

                            //Não existe outra fase disponível, todas as demais serão bloqueadas.
                            //Se dermos esse estado para as demais fases, ao menos garantimos para a atual que ela não estará no estado NotKnown que não dá acesso negado e faz contar a fase na contagem de fases do grupo informado como argumento.
                            SaveManager.SetLevelState(levelFromGroup, atLeastOneLevelFound ? LevelStates.Blocked : LevelStates.Available);

                            if (nextLevelState <= LevelStates.Unknown && !FlagAnimationSetter.Instance.HasAnimationPending(levelFromGroup, FlagAnimationType.Blocked))
                            {
                                FlagAnimationSetter.Instance.AddPendingAnimation(levelFromGroup, FlagAnimationType.Blocked);
                                levelChanged = true;
                            }

                            if (!atLeastOneLevelFound)
                            {
                                if (!FlagAnimationSetter.Instance.HasAnimationPending(levelFromGroup, FlagAnimationType.Available))
                                {
                                    FlagAnimationSetter.Instance.AddPendingAnimation(levelFromGroup, FlagAnimationType.Available);
                                }

                                atLeastOneLevelFound = true;
                                levelChanged = true;
                            }

                            if (levelChanged)
                            {
                                result.Add(levelFromGroup);
                            }
                        }
                    }
                }
                else
                {
                    // Unlike the through-groups version, scanning stops at the first level held by
                    // the constraint, so the levels after it stay untouched.
                    break;
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Exibe em estado bloqueado as fases do capítulo que é informado como argumento,
        /// e tenta exibir uma fase sem trava respeitando a primeira restrição de grupo como disponível.
        /// </summary>
        /// <param name="chapterIdentification">Identificação do capítulo.</param>
        /// <returns>As fases do primeiro grupo do capítulo que foram alteradas e deixaram de ter o estado <see cref="LevelStates.Unknown"/>.</returns>
        public static LevelIdentification[] ShowLevelsAndTryUnlockFirstPossible(ChapterIdentification chapterIdentification)
        {
            // A chapter starts at group 0, so only the first group is processed.
            return ShowLevelsAndTryUnlockFirstPossible(new GroupIdentification(chapterIdentification.ChapterId, 0));
        }

        /// <summary>
        /// Finaliza um nível e habilita uma animação caso a fase tenha bonificação de estrelas.
        /// </summary>
        /// <param name="levelIdentification"></param>
        /// <param name="numberOfStars"></param>
        /// <returns>O resultado dessa finalização dependendo do estado da fase antes da operação.</returns>
        public static LevelFinishResult FinishLevel(LevelIdentification levelIdentification, NumberOfStars numberOfStars)
        {
            var levelState = SaveManager.GetLevelState(levelIdentification);
            // True when the level had already been accomplished before, i.e. a replay.
            var alreadyAccomplished = levelState.LevelState == LevelStates.Accomplished;
            var result = alreadyAccomplished ? LevelFinishResult.Upgrade : LevelFinishResult.Accomplish;

            if (!alreadyAccomplished)
            {
                SaveManager.SetLevelState(levelIdentification, LevelStates.Accomplished);
            }

            // Stars are written on the first completion, or on a replay that beats the stored
            // count; a replay with an equal or lower count changes nothing.
            if ((!alreadyAccomplished || levelState.NumberOfStars.Value < numberOfStars))
            {
                SaveManager.SetLevelStars(levelIdentification, numberOfStars);

                // Checked before the removal below, because the removal keeps a pending
                // StarAppearance. If it is still pending, no StarUpgrade is added, since the
                // appearance will show the new count.
                var needToKeepStarAppearance = FlagAnimationSetter.Instance.HasAnimationPending(levelIdentification, FlagAnimationType.StarAppearance);
                // The predicate keeps StarAppearance; every other pending flag animation of this
                // level is dropped.
                FlagAnimationSetter.Instance.RemovePendingAnimations(levelIdentification, (flagAnimationType) => { return flagAnimationType != FlagAnimationType.StarAppearance; });

                if (alreadyAccomplished)
                {
                    if (!needToKeepStarAppearance)
                    {
                        FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.StarUpgrade);
                    }
                }
                else
                {
                    FlagAnimationSetter.Instance.AddPendingAnimation(levelIdentification, FlagAnimationType.StarAppearance);
                }
            }

            return result;
        }

        #region Métodos e Funções Next-Level Methods

        /// <summary>
        /// Muda a visibilidade de um elemento de mapa.
        /// </summary>
        /// <param name="mapElementIdentification">Identificação do elemento de mapa.</param>
        /// <param name="visible">A visibilidade do elemento de mapa.</param>
        /// <returns>True: se mudou a visibilidade, falso se o elemento de mapa já está na visibilidade esperada.</returns>
        public static bool UnlockMapElement(MapElementIdentification mapElementIdentification, bool visible = true)
        {
            var isVisible = SaveManager.IsMapElementVisible(mapElementIdentification);

            // No write and no animation when the element is already in the requested state, so
            // repeated calls do not queue duplicates.
            if (isVisible != visible)
            {
                SaveManager.SetIsMapElementVisible(mapElementIdentification, visible);
                MapElementAnimationSetter.Instance.AddPendingAnimation(mapElementIdentification);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Desbloquea animações de elementos de mapa associados com um nível que possua uma restrição de acesso a mais novos grupos.
        /// </summary>
        /// <param name="levelIdentification">Identificação do level.</param>
        public static void UnlockAssociatedMapElementsWithConstraint(LevelIdentification levelIdentification)
        {
            // Acts only while the constraint is still unmet, and hides the associated elements by
            // passing false.
            if (!SaveManager.IsGroupConstraintFree(levelIdentification))
            {
                foreach (var element in MapElementsDatabase.Instance.Entries.GetMapElementsAssociatedWithConstraint(levelIdentification))
                {
                    UnlockMapElement(element, false);
                }
            }
        }

        #endregion Métodos e Funções Next-Level Methods
    }
}
