/*
 * Stores one level's progress flags and results and copies them to or from a binary stream; Read
 * takes the fields in exactly the order Write emits them.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class info_level{
// // // конфиг // // // // // // 
public bool is_completed;
public bool is_opened;
public int star_cnt;
public float l_time;
public int l_garbage;
public int l_score;


// // // логика // // // // // // 
public virtual void init_level(){
is_completed = false;
is_opened = false;
star_cnt = 0;
l_garbage = -1;
l_time = 0;
l_score = 0;
}

//
public virtual void Write(BinaryWriter writer) {
writer.Write(is_completed);
writer.Write(is_opened);
writer.Write(star_cnt);
// Written before l_time, unlike the declaration order; Read follows this same order, so both must
// change together.
writer.Write(l_garbage);
writer.Write(l_time);
writer.Write(l_score);
}

//
public virtual void Read(BinaryReader reader){
is_completed = reader.ReadBoolean();
is_opened = reader.ReadBoolean();
star_cnt = reader.ReadInt32();
l_garbage = reader.ReadInt32();
l_time = reader.ReadSingle(); // l_time!
l_score = reader.ReadInt32();
}
}
