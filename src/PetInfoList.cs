using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PetInfo List of a Player.
/// </summary>
/// List. <seealso cref="PetInfo"/> 
public class PetInfoList
{
	/// <summary>
	/// Upper bound on how many pets may be equipped at once; nothing in this class enforces it.
	/// </summary>
	public const int	_MaxEquipedPetCount = 2;					// Pet Max Number of uses

	/// <summary>
	/// Keyed by pet seq, so each seq appears at most once.
	/// </summary>
	private Dictionary<int, PetInfo> _pets = new Dictionary<int, PetInfo>(); // Player Pet List

	// Property. Current selected Pet Seq(Pet.index).
	public List<int> _equipedSeqs { get; private set; } 

	public PetInfoList()
	{
	}

	/// <summary>
	/// Constructor. Specifies the Pet you selected and Pet List.
	/// </summary>
	/// <param name="equipedSeq"> Pet you selected Seq(Pet.index).</param>
	/// <param name="petList">  Pet List owned.</param>
	/// \~korean /// <summary>
	/// <br/> Constructor. 선택한 이름과 펫 목록을 지정합니다.
	/// </summary>
	/// <param name="equipedSeq"> 선택한 펫 Seq(Pet.index)</param>
	/// <param name="petList"> 소유하고 있는 펫 리스트</param>
	public PetInfoList( List<int> equipedSeqs, List<PetInfo> petList )
	{
		// The caller's list is kept by reference, so later edits through UnEquipPet change the
		// caller's list too.
		_equipedSeqs = equipedSeqs;
		SetPetList( petList );
	}
	/// <summary>
	/// Constructor. Pet List sets.
	/// </summary>
	/// <param name="petList"> Pet List owned.</param>
	/// \~korean /// <summary>
	/// <br/> Constructor. 소유 펫 목록을 견정합니다.
	/// </summary>
	/// <param name="petList"> 소유하고 있는 펫 리스트 </param>
	public PetInfoList( List<PetInfo> petList )
	{
		SetPetList( petList );
	}
		
	/// <summary>
	/// Set Pet List.
	/// </summary>
	/// <param name="petList">  Pet List owned.</param>
	public void SetPetList( List<PetInfo> petList )																		///< Pet List sets.
	{
		// Replaces the whole collection; with an empty list the player owns no pets afterwards.
		_pets.Clear();
		
		for( int i=0; i < petList.Count; ++i )
		{
			// On duplicate seqs the first entry wins and later ones are dropped.
			if( _pets.ContainsKey( petList[ i ]._petSeq ) == false )
			{
                _pets.Add( petList[ i ]._petSeq, petList[ i ] );
			}
		}
	}

    /// <summary>
    /// Looks up any owned pet by seq, equipped or not; returns null when no pet has that seq.
    /// </summary>
    public PetInfo GetEquipedPet(int petSeq)
    {
        foreach (KeyValuePair<int, PetInfo> pet in _pets)
        {
            if (pet.Value._petSeq == petSeq)
                return pet.Value;
        }

        return null;
    }

	/// <summary> 
	/// Get the Selected Petlist.
	/// </summary>
	public List<PetInfo> GetEquipedPets()																						///< Select the Pet list that you obtain.
	{
		List<PetInfo> petList = new List<PetInfo>();
		
		if ( _equipedSeqs == null )
			return petList;
		
		if ( _pets == null )
			return petList;
		
		for( int ii = 0; ii < _equipedSeqs.Count; ++ii )
		{
			int index = _equipedSeqs[ ii ];
			
			// Seqs of zero or below and seqs of pets not owned are skipped, so the result can be
			// shorter than the equipped list.
			if( 0 < index && _pets.ContainsKey( index ) )
			{
				petList.Add( _pets[ index ] );
			}
		}
		
		// Result is ordered by equip slot, not by the order of the equipped seqs.
		petList.Sort( new PetInfoEquipSort() );
		
		return petList;
	}

	/// <summary>
	/// Obtain the code of a Selected Pet.
	/// </summary>
	public List<int> GetEquipedPetCodes()
	{
		List<PetInfo> petList = GetEquipedPets();
		
		List<int> petCodes = new List<int>();
		
		for( int i=0; i < petList.Count; ++i )
		{
			if( petList[ i ] != null )
			{
				petCodes.Add( petList[ i ]._petCode );
			}
		}
		
		return petCodes;
	}
	
	/// <summary>
	/// Select the Pet.
	/// </summary>
	/// <param name="PetSeqs">  Pet group Seq selected. The size of the group is determined by the allowable number of Pet.</param>	
	public void SetEquipPet ( List<int> petSeqs )																	///< Select the Pet.
	{
		// Stores the list by reference; passing null makes GetEquipedPets return an empty list.
		_equipedSeqs = petSeqs;
	}

	/// <summary>
	/// Release the selected Pet.
	/// </summary>	
	public void UnEquipPet(int petSeq)																									///< Release the selected Pet.
	{
		if( _equipedSeqs != null && _equipedSeqs.Contains( petSeq ) )
		{
			_equipedSeqs.Remove( petSeq );
		}
	}

	/// <summary>
	/// Add the owned Pet.
	/// </summary>
	/// <param name="petInfo">  Added Pet.</param>
	public void AddPet (PetInfo petInfo )																/// Add the owned Pet.
	{
		// Unlike SetPetList, a duplicate seq here is replaced, so the newest info wins.
		if( _pets.ContainsKey( petInfo._petSeq ) )
		{
			_pets.Remove( petInfo._petSeq );
		}
		
		_pets.Add( petInfo._petSeq, petInfo );
	}
	
	/// <summary>
	/// Obtain the owned Pet.
	/// </summary>
	/// <param name="PetSeq">  Seq (Pet.index) of the Pet you obtain.</param>	
	public PetInfo GetPet ( int petSeq )																							///< Obtain the owned Pet.
	{
		if( _pets.ContainsKey( petSeq ) )
		{
			return _pets[ petSeq ];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Obtain the owned All Pet List.
	/// </summary>
	/// <returns>All the Pet list.</returns>
	public List<PetInfo> GetPets ()																								///< Obtain the owned All Pet List.
	{
		List<PetInfo> petList = new List<PetInfo>();
		
		Dictionary<int, PetInfo>.Enumerator itr = _pets.GetEnumerator();
		
		while( itr.MoveNext() )
		{
			petList.Add( itr.Current.Value );	
		}
		
		return petList;
	}
	
	/// <summary>
	/// Verify whether a pet has been obtained using the code of a pet.
	/// </summary>
	public PetInfo FindPet( int petCode )																				///< Verify whether a pet has been obtained using the code of a pet.
	{
		Dictionary<int, PetInfo>.Enumerator itr = _pets.GetEnumerator();
		
		while( itr.MoveNext() )
		{
			if( itr.Current.Value._petCode == petCode )
			{
				return itr.Current.Value;
			}	
		}
		
		return null;
	}

	/// <summary>
	/// Delete an obtained pet.
	/// </summary>
	/// <param name="PetSeq">  Delete the Pet Seq (Pet.index).</param>	
	public void DelPet ( int petSeq )																							///< Delete an obtained pet.
	{
		if( _pets.ContainsKey( petSeq ) )
		{
			_pets.Remove( petSeq );
		}
	}

	/// <summary>
	/// Only the level is copied into the stored pet; a pet not already owned is ignored.
	/// </summary>
	public void LevelUpPet(PetInfo pet)
	{
		if( _pets.ContainsKey( pet._petSeq ) )
		{
			_pets[ pet._petSeq ]._petLevel = pet._petLevel;
		}
	}

	/// <summary>
	/// Sortes the pets equiped.
	/// </summary>
	
	#region SortClass
	public class PetInfoEquipSort : IComparer<PetInfo>
	{
		/// <summary>
		/// Ascending by equip slot, so slot 0 comes before slot 1.
		/// </summary>
		public int Compare( PetInfo x, PetInfo y )
		{
			return x.PetEquipSlot.CompareTo(y.PetEquipSlot);
		}
	}
	#endregion
}
