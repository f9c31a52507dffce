/*
 * Collection view for SkinItem entries; it adds no members of its own.
 */
using SimpleSQL;
using UnityEngine;

public class SkinCollectionView : CollectionView<SkinItem> {

}
